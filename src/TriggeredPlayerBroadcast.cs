/*
 * Broadcasts message to the tagged player and all its children, and requires at least one
 * receiver.
 */
using UnityEngine;

public class TriggeredPlayerBroadcast : TriggeredEvent {
	public string message;
	
	public override void Trigger() {
		GameObject.FindWithTag("PlayerCharacter").BroadcastMessage(message, SendMessageOptions.RequireReceiver);
	}
}
