using UnityEngine;

/// <summary>
/// Takes the resultant damage modifier from the Combat Controller, and applies damage multipliers if the circumstances are right.
/// </summary>
public class BlockingDamageModifier : SimpleDamageModifier {

	public CharacterCombatController combatController;
	
	public override DamageInfo Modify(DamageInfo info)
	{
		
		// If sword is in blocking stance, check if damage is blocked.
		if (combatController.isBlocking) {
			if (CheckBlocked(info)) {
				// Blocked damage still has the type multipliers applied before being marked
				// Blocked.
				info = base.Modify(info);
				info.damageResult = DamageResult.Blocked;
			} else {
				// Otherwise treat it like a normal odd damage.
				info.damageResult = DamageResult.Success;
			}
		}
		return info;
	}

	bool CheckBlocked(DamageInfo info)
	{
		// Damage with no damager is always blocked when blocking.
		if (info.damager == null) {
			return true;
		}
		
		// Check if the damage is the correct type.
		bool blockDamageType = false;
		foreach(var m in multipliers) {
			if (info.damageType == m.damageType) {
				blockDamageType = true;
				break;
			}
		}
		if (!blockDamageType) {
			return false;
		}
		
		Vector3 diff = Math.FlattenY(info.damager.transform.position - transform.position).normalized;
		float dot = Vector3.Dot(diff, transform.forward);
		// Blocks only attackers in front: positive dot means the flat direction to the attacker is
		// within 90 degrees of facing.
		if (dot > 0) {
			// Successful block.
			return true;
		}
		return false;
	}
	
}
