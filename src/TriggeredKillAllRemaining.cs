/*
 * Sends the CompleteLevel game-state event when triggered.
 */
using UnityEngine;

public class TriggeredKillAllRemaining : TriggeredEvent {

	public override void Trigger() {
		GameEvents.OnGameStateEvent(GameEventType.CompleteLevel);
	}
}
