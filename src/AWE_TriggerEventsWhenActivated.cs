/*
 * Fires every listed TriggeredEvent, in array order, each time this wave event is activated.
 */
using Prime31;
using UnityEngine;

public class AWE_TriggerEventsWhenActivated : AttackWaveEvent
{
	public	TriggeredEvent[]	eventsToTrigger;
	
	public override void OnActivate()
	{
		foreach(TriggeredEvent e in eventsToTrigger)
		{
			e.Trigger();
		}
	}
}
