/*
 * Runs the upward attack while a player is detected on top and stays valid until that attack stops
 * playing. Each Behave resets the headbutt collider to unlethal, makes it lethal and starts the
 * attack. Deactivation makes the collider unlethal again and stops the attack.
 */
using UnityEngine;

public class AI_B_StrikeTargetOnMyHead : AI_Behaviour
{
	public AI_I_PlayerOnTop onTopChecker;
	public AI_A_AttackMinotaurUpwards attacking;

	public CombatAttackCollider headbuttCollider;

	public override bool IsValid()
	{
		if (attacking.isPlaying)
		{
			return true;
		}

		return onTopChecker.playerOnTop;
	}

	public override void Behave()
	{
		base.Behave();
		headbuttCollider.SetUnlethal();
		headbuttCollider.SetLethal();
		attacking.StartAttack();
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();
		headbuttCollider.SetUnlethal();
		attacking.StopAttack();
	}
}
