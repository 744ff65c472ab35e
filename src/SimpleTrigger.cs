/*
 * When a collider enters, fires every AnimationEvent that AnimationScript.Start registered here,
 * optionally only for colliders with a given tag. With oneShot set, only the first qualifying
 * entry counts.
 */
using UnityEngine;
using System.Collections.Generic;

//drag this onto a simple trigger to give it usable events
public class SimpleTrigger : MonoBehaviour {

	private bool triggered = false;
	public bool oneShot = true;
	private List<AnimationScript.AnimationEvent> events = new List<AnimationScript.AnimationEvent>();
	public string triggeredByTag = string.Empty;

	public void AddEvent(AnimationScript.AnimationEvent e) {
		events.Add(e);
	}
	
	void OnTriggerEnter(Collider other) {
		if(oneShot && triggered) {
			return;
		}
		// An empty tag accepts any collider.
		bool mayTrigger = (triggeredByTag.Length == 0 || triggeredByTag == other.tag);
		if(!mayTrigger) {
			return;
		}
		triggered = true;
		foreach(AnimationScript.AnimationEvent e in events) {
			e.Trigger();
		}
	}
	
}
