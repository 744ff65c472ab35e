/*
 * Turns the agent toward the look target while the range check passes. The threshold checked
 * depends on whether the behaviour is already active: LOOK_RANGE_SQR when active, NONE otherwise.
 */
using UnityEngine;

public class AI_B_IdleWithFocus : AI_Behaviour
{
	public AI_A_FocusOn focus;
	public AI_I_Thresholds thresholds;
	public AI_I_Targets targeting;
	public bool flattenY = true;

	public ThresholdType range { get { return isActive ? ThresholdType.LOOK_RANGE_SQR : ThresholdType.NONE; } }
	public Transform target { get { return targeting[TargetType.LOOK_TARGET]; } }

	public override bool IsValid()
	{
		return thresholds.InRange(target.position, range, flattenY);
	}

	public override void Behave()
	{
		base.Behave();
		focus.LookAt(target.position);
	}

	public override void DrawGizmos()
	{
		// The circle uses the same threshold that IsValid checks in the current state.
		GizmosUtils.DrawCircleXZ(trans.position, thresholds[range]);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(target.position, .3f);
	}
}
