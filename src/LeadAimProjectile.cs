/*
 * Projectile that fixes one straight flight direction when its target is set. It aims at the
 * predicted intercept point when the target's parents carry a VelocityMonitor, and straight ahead
 * otherwise; there is no later homing and no drop.
 */
using UnityEngine;

/// <summary>
///  Un proyectil que intenta perseguir un objetivo móvil.
/// </summary>
public class LeadAimProjectile : GuidedProjectile {

	Vector3 aim;
	Vector3 dir;
	
	#region implemented abstract members of GuidedProjectile

	public override void SetTarget (Transform t) {
		base.SetTarget (t);
		if (t == null) {
			aim = trans.position + trans.forward;
		} else {
			VelocityMonitor vm = Hierarchy.GetComponentInParents<VelocityMonitor> (target);
			if (vm == null) {
				aim = trans.position + trans.forward;
			} else {
				aim = Math.FirstOrderIntercept (
					trans.position,
					Vector3.zero,
					speed,
					target.position,
					vm.velocity);
			}
		}
		dir = (aim - trans.position).normalized;
	}
	#endregion
	protected override Vector3 GetNextPosition () {
		// A zero direction, as when SetTarget was never called, falls back to the current forward.
		if (dir.sqrMagnitude < 0.001f) {
			dir = trans.forward;
		}
		return trans.position + dir * speed * Time.deltaTime;
	}

	void OnDrawGizmos () {
		Gizmos.DrawSphere (aim, 0.3f);
		Gizmos.DrawLine(aim, aim - dir);
	}
}
