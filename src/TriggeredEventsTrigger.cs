/*
 * Fires every listed event in order when a collider enters. With triggerOnlyOnce set, every entry
 * after the first is ignored.
 */
using UnityEngine;

public class TriggeredEventsTrigger : MonoBehaviour {
	
	public TriggeredEvent[] eventsToTrigger;
	
	public bool triggerOnlyOnce = true;
	bool _triggered;
	
	void OnTriggerEnter ( Collider other ) {
		if(triggerOnlyOnce && _triggered) {
			return;
		}
		
		foreach(TriggeredEvent evt in eventsToTrigger) {
			evt.Trigger();
		}
		_triggered = true;
	}
}
