using UnityEngine;

public class AI_A_TravelTransform : AI_A_Travel_Old
{
	/// <summary>
	/// The constant move speed.
	/// </summary>
	public float moveSpeed = 4f;
	/// <summary>
	/// The recommended backwards move speed. Not always used.
	/// </summary>
	public float backwardMoveSpeed = 3f;


	public bool randomizeMoveSpeed;
	public float minimumMoveFactor = 0.9f;
	public float maximumMoveFactor = 1.1f;
	float actualMoveSpeed;

	public AI_A_FocusOn focusOn;

	AI_A_Grounding _grounding;

	AI_A_Grounding grounding
	{
		get
		{
			if (_grounding == null) _grounding = GetComponent<AI_A_Grounding>();
			return _grounding;
		}
	}

	void Start()
	{
		// Both speeds share one factor, so their ratio holds. For example, 1.05 gives 4.2 forward
		// and 3.15 backward.
		if (randomizeMoveSpeed)
		{
			var randomMoveFactor = Random.Range(minimumMoveFactor, maximumMoveFactor);
			moveSpeed *= randomMoveFactor;
			backwardMoveSpeed *= randomMoveFactor;
		}
	}

	/// <summary>
	/// Moves the navigation entity directly on the navigation mesh, connecting points with lineOfSight
	/// </summary>
	protected override void DoMove()
	{
		var moveDirection = (currentLine.destination - currentLine.origin).FlattenY().normalized;
		var dotwithForward = Vector3.Dot(moveDirection, trans.forward);
		// Maps the dot product from the range -1..1 to 0..1. Straight ahead uses moveSpeed,
		// straight back uses backwardMoveSpeed, and sideways uses the midpoint (3.5 with the
		// defaults).
		var positiveDot = (dotwithForward + 1) / 2f;
		var targetSpeed = Mathf.Lerp(backwardMoveSpeed, moveSpeed, positiveDot);

		// Eases toward the target speed at a rate of about 10 per second. It starts from 0, so
		// movement ramps up.
		actualMoveSpeed = Mathf.Lerp(actualMoveSpeed, targetSpeed, Time.deltaTime * 10f);

		var moveAmount = moveDirection * actualMoveSpeed * Time.deltaTime;

		// Make sure you can't go past the destination
		var destDiff = (currentLine.destination - navigationEntity.position).FlattenY();
		// Clamps the step to the remaining horizontal distance, so the entity stops on the
		// destination instead of oscillating around it.
		if (destDiff.sqrMagnitude < moveAmount.sqrMagnitude)
		{
			moveAmount = destDiff;
		}

		navigationEntity.connectedTransform.position += moveAmount;

		// Snaps back onto the ground, because the step above moves only horizontally.
		grounding.Ground();
	}
}
