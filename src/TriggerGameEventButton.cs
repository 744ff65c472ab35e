/*
 * Raises a chosen game event on click, then stops accepting further clicks.
 */
using UnityEngine;

public class TriggerGameEventButton : HUDTilingButton
{
	public GameEventType eventToTrigger = GameEventType.PlayerDead;
	
	protected override void OnClick()
	{
		GameEvents.OnGameStateEvent(eventToTrigger);
		this.allowSelect = false;
	}
}
