using UnityEngine;

/// <summary>
/// Modifies damage done if the minotaur is getting spanked.
/// </summary>
public class MinotaurSpankModifier : DamageModifier {
	
	public AI_A_GetStuck stuckAction;
	public float spankMultiplier = 10f;
	
	public override DamageInfo Modify(DamageInfo info)
	{
		// Damage is multiplied only while the stuck action plays; 10 by default.
		if (stuckAction.isPlaying) {
			info.damage *= spankMultiplier;
		}
		return info;
	}
	
}
