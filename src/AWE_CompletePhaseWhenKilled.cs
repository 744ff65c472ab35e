/*
 * Marks the given level phase completed once the kill-damage target is reached.
 */
using UnityEngine;

public class AWE_CompletePhaseWhenKilled : AttackWaveEventPercentKilled
{
	public LevelPhase levelPhaseToComplete;
	
	public override void OnCompleted()
	{
		levelPhaseToComplete.completed = true;
	}
}
