/*
 * Moves the root transform by a velocity. MoveTo accelerates that velocity toward a target on the
 * horizontal plane. Update applies it each frame, decelerates it when no MoveTo arrived that frame
 * and clamps it to maxMoveSpeed.
 */
using UnityEngine;

public class AI_A_TravelByAcceleration : AI_A_Travel
{
	public Vector3 velocity { get; private set; }
	/// <summary>
	/// Set by MoveTo or ResetVelocity and cleared at the end of every Update, so MoveTo has to be
	/// called each frame to keep pushing; otherwise the next Update brakes by
	/// acceleration·deltaTime and zeroes speeds below about 0.03.
	/// </summary>
	bool accelerated;

	public float maxMoveSpeed = 3f;
	public float acceleration = 1f;

	void Update()
	{
		if (!accelerated)
		{
			velocity = velocity.sqrMagnitude > 0.001f
			? velocity - acceleration * velocity.normalized * Time.deltaTime
			: Vector3.zero;
		}
		
		velocity = Math.ClampVector(velocity, maxMoveSpeed);
		rootTransform.position += velocity * Time.deltaTime;

		accelerated = false;
	}

	public override void MoveTo(Vector3 targetPosition)
	{
		velocity += (targetPosition - rootTransform.position).FlattenY().normalized * acceleration * Time.deltaTime;
		accelerated = true;
	}

	public void ResetVelocity()
	{
		velocity = Vector3.zero;
		accelerated = true;
	}
}
