/*
 * Starts panSequence playing each time this event is triggered.
 */
using UnityEngine;

public class TriggeredCameraPanSequence : TriggeredEvent {
	
	public CameraPanSequence panSequence;
	
	public override void Trigger() {
		panSequence.Play();
	}
}
