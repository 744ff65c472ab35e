using UnityEngine;

[System.Serializable]
public class DamageMultiplier {
	public DamageType damageType;
	public float multiplier = 1f;
}

/// <summary>
/// Modifier that takes a table of damage types and multiplies damage done appropriately. 
/// </summary>
public class SimpleDamageModifier : DamageModifier {
	
	public DamageMultiplier[] multipliers = new DamageMultiplier[0];
	
	public override DamageInfo Modify(DamageInfo info)
	{
		// Every matching entry applies, so two entries for one type multiply together.
		foreach (var m in multipliers) {
			if (m.damageType == info.damageType) {
				info.damage *= m.multiplier;
			}
		}
		return info;
	}
	
}
