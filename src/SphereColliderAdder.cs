/*
 * Collider adder that builds a sphere collider, with an optional editor gizmo showing its extent.
 */
using UnityEngine;

public sealed class SphereColliderAdder : ColliderAdder
{
	public	bool	debug;
	public	Vector3	center	= Vector3.zero;
	public	float	radius	= 1f;
	
	protected override Collider CreateCollider()
	{
		SphereCollider	sphere	= gameObject.AddComponent<SphereCollider>();
		sphere.center			= center;
		sphere.radius			= radius;
		
		return sphere;
	}
	
	void OnDrawGizmosSelected() {
		if(!debug)
			return;
		Gizmos.color = Color.green;
		// Offsets by center in world axes, ignoring the object's rotation and scale.
		Gizmos.DrawWireSphere(transform.position + center, radius);
	}
}
