/*
 * Once triggered, waits triggerTime by polling a Timer each frame, then triggers every listed
 * event in order. Each Trigger call starts its own separate wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerEventsOnTimer : TriggeredEvent {

	public List<TriggeredEvent> eventsToTrigger;
	public float triggerTime = 1.0f;
	
	public override void Trigger() {
		StartCoroutine("WaitAndTrigger");
	}
	
	IEnumerator WaitAndTrigger() {
		Timer t = new Timer(triggerTime);
		while(t) {
			
			yield return null;
		}
		
		foreach(TriggeredEvent te in eventsToTrigger) {
			te.Trigger();

		}

	}
}
