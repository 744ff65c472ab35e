/*
 * Turns the assigned collider off when a PlayerEnterDoor game event arrives and back on at
 * PlayerExitDoor.
 */
using UnityEngine;

public class BackWallCollider : MonoBehaviour
{
    public Collider _collider;
	void Start () {
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);		
	}
	
	void OnGameEvent(GameEventType eventType)
	{
		if (eventType==GameEventType.PlayerEnterDoor) {
			_collider.enabled=false;
		}
		if (eventType==GameEventType.PlayerExitDoor) {
			_collider.enabled=true;
		}
	}
}
