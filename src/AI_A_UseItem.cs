/*
 * Adds nothing to AI_Action and serves as the component type that AI_Actions looks up for useItem.
 */
using UnityEngine;

public class AI_A_UseItem : AI_Action
{
}
