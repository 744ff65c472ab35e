using UnityEngine;

public class AI_B_StrikeTarget : AI_Behaviour
{
	public AI_I_Thresholds ranges;
	public AI_I_Targets targeting;
	public AI_I_TargetStates targetStates;
	public AI_A_AttackMelee attacking;

	/// <summary>
	/// The target has to satisfy all conditions.
	/// </summary>
	public override bool IsValid()
	{
		// Stays valid until the attack has finished, so leaving range does not cut the attack
		// short.
		if (attacking.isPlaying) return true;

		// The timer stays true while it runs, which blocks new attacks.
		if (coolDownTimer) return false;

		var targetState = targetStates[TargetType.ATTACK_TARGET];

		// the target has to be alive
		if (targetState == null || targetState.gameStatus != CharacterGameStatus.active) return false;

		var target = targeting[TargetType.ATTACK_TARGET];

		// the target has to be in front
		var angleCheck = Vector3.Dot(
			(target.position - trans.position).FlattenY().normalized,
				trans.forward) > 0f;

		// the target has to be close enough
		var rangeCheck = ranges.InRange(target.position, ThresholdType.MELEE_RANGE);
		return rangeCheck && angleCheck;
	}

	public override void Behave()
	{
		base.Behave();
		attacking.StartAttack();
		// The cooldown is random within coolDown ± coolDownVariation; for example, 2 ± 0.5 gives
		// 1.5 to 2.5 s.
		coolDownTimer = new Timer(Random.Range(coolDown - coolDownVariation, coolDown + coolDownVariation));
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		attacking.StopAttack();
	}

	public float coolDown, coolDownVariation;
	Timer coolDownTimer;

	public override void DrawGizmos()
	{
		GizmosUtils.DrawCircleXZ(trans.position, ranges[ThresholdType.MELEE_RANGE]);
	}
}
