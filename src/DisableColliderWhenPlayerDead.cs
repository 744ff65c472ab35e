/*
 * Turns the assigned collider off when the game-state event reports the player's death, and
 * nothing here turns it back on.
 */
using UnityEngine;

// Used to turn death collision off
public class DisableColliderWhenPlayerDead : MonoBehaviour
{
	public Collider _collider;
	
	void Start ()
	{
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
	}
	
	private void OnGameEvent(GameEventType eventType)
	{
		if (eventType == GameEventType.PlayerDead)
		{
			_collider.enabled = false;
		}
	}
}
