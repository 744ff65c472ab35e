/*
 * Collider adder that builds a capsule from its inspector values when ColliderAdder asks for one.
 */
using UnityEngine;

public sealed class CapsuleColliderAdder : ColliderAdder
{
	public	Direction	direction;
	public	Vector3		center	= Vector3.zero;
	public	float		radius	= 1f;
	public	float		height;

	protected override Collider CreateCollider()
	{
		CapsuleCollider capsule		= gameObject.AddComponent<CapsuleCollider>();
		capsule.center				= center;
		capsule.direction			= (int)direction;
		capsule.radius				= radius;
		capsule.height				= height;
		
		return capsule;
	}
	
	/// <summary>
	/// The values match CapsuleCollider.direction's axis numbers, 0 for X, 1 for Y and 2 for Z, so
	/// the cast passes straight through.
	/// </summary>
	public enum Direction : int
	{
		X_Axis		= 0,
		Y_Axis		= 1,
		Z_Axis		= 2
	}
}
