/*
 * Fires every listed TriggeredEvent, in array order, when a monitored wave reports the Completed
 * state.
 */
using UnityEngine;

public class AWE_TriggerEventWhenCompleted : AttackWaveEvent
{
	public TriggeredEvent[] eventsToTrigger;
	
	public override void OnWaveStateChanged(AttackWave.AttackWaveState newState)
	{
		if (newState == AttackWave.AttackWaveState.Completed)
		{
			foreach(TriggeredEvent e in eventsToTrigger)
			{
				e.Trigger();
			}
		}
	}
}
