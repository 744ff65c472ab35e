/*
 * Fires every listed TriggeredEvent, in array order, once the counted damage reaches the kill
 * target.
 */
using UnityEngine;

public class AWE_TriggerEventsWhenNumberKilled : AttackWaveEventPercentKilled
{	
	public TriggeredEvent[] eventsToTrigger;

	public override void OnCompleted()
	{
		foreach(TriggeredEvent e in eventsToTrigger)
		{
			e.Trigger();
		}			

	}
}
