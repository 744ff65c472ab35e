/*
 * Marks a hit as Ignored when it has no damager, or when the damager faces away from this root on
 * the horizontal plane.
 */
using UnityEngine;

public class CheckAttackerDirectionModifier : DamageModifier {
	
	public Transform rootTransform;
	
	public override DamageInfo Modify(DamageInfo info)
	{
		if (info.damager == null) {
			info.damageResult = DamageResult.Ignored;
			return info;
		}
		
		var other = info.damager.transform;
		Vector3 rootToAttacker = Math.FlattenY(rootTransform.position - other.position).normalized;
		// The vector runs from attacker to root, so a negative dot means the root lies behind the
		// attacker's forward.
		float dot = Vector3.Dot(other.forward, rootToAttacker);
		if (dot < 0f) {
			info.damageResult = DamageResult.Ignored;
		}
		return info;
	}
	
}
