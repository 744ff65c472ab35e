/*
 * Scales damage by a per-attacker-type factor from an inspector list that Start copies into a
 * dictionary; types not listed leave damage unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CombatantTypeToModifier {
	public CombatantType combatantType;
	public float modifier = 1f;
}

/// <summary>
/// Modifies the damage based on the combatant type.
/// </summary>
public class CombatantTypeModifier : DamageModifier {

	public List<CombatantTypeToModifier> combatantTypeMappers = new List<CombatantTypeToModifier>();
	Dictionary<CombatantType, float> mappings = new Dictionary<CombatantType, float>();

	void Start()
	{
		foreach (var m in combatantTypeMappers) {
			// Dictionary.Add throws on a duplicate key, so each combatant type may appear only
			// once in the list.
			mappings.Add(m.combatantType, m.modifier);
		}
	}

	public override DamageInfo Modify(DamageInfo info)
	{
		if (info.damager == null) {
			Debug.Break();
		}
		var t = info.damager.combatantType;
		if (mappings.ContainsKey(t)) {
			info.damage *= mappings[t];
		}
		return info;
	}
}
