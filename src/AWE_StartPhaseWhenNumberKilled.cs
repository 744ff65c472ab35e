/*
 * Starts the given level phase, passing itself as the source, once the kill-damage target is
 * reached.
 */
using UnityEngine;

public class AWE_StartPhaseWhenNumberKilled : AttackWaveEventPercentKilled
{	
	public LevelPhase levelPhaseToStart;
	
	public override void OnCompleted()
	{
		if (!levelPhaseToStart.running)
			levelPhaseToStart.ActivatePhase(this);
	}
}
