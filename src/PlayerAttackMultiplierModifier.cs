/*
 * Multiplies damage by playerDamageMultiplier, doubling it by default, when the attacker is the
 * player character.
 */
using UnityEngine;

public class PlayerAttackMultiplierModifier : DamageModifier {
	
	public float playerDamageMultiplier = 2f;
	
	public override DamageInfo Modify(DamageInfo info)
	{
		if (info.damager.combatantType == CombatantType.PlayerCharacter) {
			info.damage *= playerDamageMultiplier;
		}
		return info;
	}
	
}
