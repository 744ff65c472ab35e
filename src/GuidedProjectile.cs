/*
 * Projectile that, once given a target, flies straight toward that target's current position each
 * frame at its speed; with no target it keeps the base curving flight.
 */
using UnityEngine;

public class GuidedProjectile : Projectile {

	public Transform target { get; private set; }

	public virtual void SetTarget (Transform t) {
		target = t;
	}

	protected override Vector3 GetNextPosition () {
		return target == null ? base.GetNextPosition () :
			trans.position + (target.position - trans.position).normalized * speed * Time.deltaTime;
	}
}
