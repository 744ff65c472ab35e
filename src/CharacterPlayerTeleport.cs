/*
 * Turns the character's cloth off when a player respawn starts and back on when it finishes; other
 * game events are ignored.
 */
using UnityEngine;

public class CharacterPlayerTeleport : CharacterScript
{
	public Cloth cloth;
	
	// Use this for initialization
	void Awake()
	{
		GameEvents.gameStateEvent.Subscribe( OnGameEvent );
	}

	public void OnGameEvent( GameEventType eventType )
	{
		if( eventType == GameEventType.StartRespawnPlayer )
		{
			cloth.enabled = false;
		}
		if( eventType == GameEventType.FinishRespawnPlayer )
		{
			cloth.enabled = true;
		}
	}

}
