/*
 * Scales damage by a factor looked up from the hit's damage type, using a dictionary built in
 * Start from the inspector list; unlisted types pass unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DamageTypeToModifier {
	public DamageType damageType;
	public float modifier = 1f;
}

/// <summary>
/// Modifies the damage based on the type damage done.
/// </summary>
public class DamageTypeModifier : DamageModifier {
	
	public List<DamageTypeToModifier> damageTypeMappers = new List<DamageTypeToModifier>();
	Dictionary<DamageType, float> mappings = new Dictionary<DamageType, float>();

	void Start()
	{
		foreach (var m in damageTypeMappers) {
			// A damage type listed twice makes Add throw.
			mappings.Add(m.damageType, m.modifier);
		}
	}

	public override DamageInfo Modify(DamageInfo info)
	{
		var t = info.damageType;
		if (mappings.ContainsKey(t)) {
			info.damage *= mappings[t];
		}
		return info;
	}

}
