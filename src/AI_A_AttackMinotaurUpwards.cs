/*
 * Declares a melee attack type that inherits all of AI_A_AttackMelee's behaviour unchanged.
 */
using UnityEngine;

public class AI_A_AttackMinotaurUpwards : AI_A_AttackMelee {

}
