/*
 * Chases the attack target while the target is active, within maxHeightDifference vertically, and
 * inside a forward cone set by dotThreshold. It must also lie between melee range and an outer
 * range that switches once the chase is active. Each Behave moves the travel action toward the
 * target. It faces along the monitored velocity, or toward the look target when nearly stationary.
 */
using UnityEngine;

public class AI_B_MoveToTarget : AI_Behaviour
{
	public AI_A_Travel travelling;
	public AI_A_FocusOn focus;
	public AI_I_Thresholds thresholds;
	public VelocityMonitor velocityMonitor;
	public AI_I_Targets targeting;
	public AI_I_TargetStates targetStates;
	public float dotThreshold;
	public float maxHeightDifference = 3.4f;
	public bool flattenY = true;

	/// <summary>
	/// Condition for activation / acquiring the target.
	/// </summary>
	public override bool IsValid()
	{
		var targetState = targetStates[TargetType.ATTACK_TARGET];
		if (targetState == null || targetState.gameStatus != CharacterGameStatus.active) return false;

		var rootTransform = travelling.rootTransform;
		var attackTargetTransform = targeting[TargetType.ATTACK_TARGET];
		var aimOffset = attackTargetTransform.position - rootTransform.position;
		// With the default 3.4, a target 3 units above or below passes and one 4 units away fails.
		var closeOnHeight = Mathf.Abs(aimOffset.y) <= maxHeightDifference;
		// Compares the cosine of the horizontal angle to the target with dotThreshold: 0 accepts
		// the front half, 0.5 about 60° to each side of forward.
		var closeInFront = Vector3.Dot(aimOffset.FlattenY().normalized, rootTransform.forward) > dotThreshold;

		// The chase starts within the look range; once active, the backoff range serves as the
		// second threshold, so chasing doesn't flicker on and off at the edge.
		var outerRange = isActive ? ThresholdType.MELEE_RANGE_BACKOFF_SQR : ThresholdType.LOOK_RANGE_SQR;

		return closeOnHeight && closeInFront
			&& thresholds.InRange(attackTargetTransform.position, ThresholdType.MELEE_RANGE, outerRange, flattenY);
	}

	public override void Behave()
	{
		base.Behave();
		travelling.MoveTo(targeting[TargetType.ATTACK_TARGET].position);
		// Below a squared speed of 0.001, about 0.03 units per second, the velocity direction is
		// too small to look along.
		if (velocityMonitor.velocity.sqrMagnitude > 0.001f)
		{
			focus.LookAlong(velocityMonitor.velocity);
		}
		else
		{
			focus.LookAt(targeting[TargetType.LOOK_TARGET].position);
		}
	}

	public override void DrawGizmos()
	{
		var rootTransform = travelling.rootTransform;
		// Maps dotThreshold from [-1, 1] onto [1, 0]: 1 gives 0, 0 gives 0.5 and -1 gives 1.
		var centralAngle = dotThreshold * (-.5f) + .5f;
		GizmosUtils.DrawArcXZ(rootTransform.position, rootTransform.forward * thresholds[ThresholdType.MELEE_RANGE], centralAngle);
		var meleeRange = isActive ? ThresholdType.MELEE_RANGE_BACKOFF_SQR : ThresholdType.MELEE_RANGE;
		GizmosUtils.DrawArcXZ(rootTransform.position, rootTransform.forward * thresholds[meleeRange], centralAngle);
	}
}
