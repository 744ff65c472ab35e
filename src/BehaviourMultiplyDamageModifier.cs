/*
 * Multiplies incoming damage by damageMultiplier while the linked behaviour is active; otherwise
 * the info passes through unchanged.
 */
using UnityEngine;

public class BehaviourMultiplyDamageModifier : DamageModifier {
	
	public AI_Behaviour behaviour;
	public float damageMultiplier = 3f;
	
	public override DamageInfo Modify(DamageInfo info)
	{
		if (behaviour.isActive) {
			info.damage *= damageMultiplier;
		}
		return info;
	}	
}
