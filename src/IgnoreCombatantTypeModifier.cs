/*
 * Marks hits as Ignored when the attacker's combatant type is in the ignore list; the damage
 * amount is left as is.
 */
using UnityEngine;
using System.Collections.Generic;

public class IgnoreCombatantTypeModifier : DamageModifier {
	
	public List<CombatantType> combatantTypesToIgnore = new List<CombatantType>();
	
	public override DamageInfo Modify(DamageInfo info)
	{
		if (combatantTypesToIgnore.Contains(info.damager.combatantType)) {
			info.damageResult = DamageResult.Ignored;
			return info;
		}
		return info;
	}

}
