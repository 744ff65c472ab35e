/*
 * Makes sure one player exists: on Awake it adopts a player already tagged PlayerCharacter or
 * spawns one, and on a CleanupPlayer event it replaces the player and raises StartRespawnPlayer.
 * Each spawn destroys the old player, instantiates the selected character's prefab at the spawn
 * point, optionally adds it to a flock, points the play camera at it and fades in when asked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpawner : MonoBehaviour
{
	public GameObject playerPrefab
	{
		get
		{
			if (_playerPrefab == null)
			{
				// Chosen once from prefabs by the character selection's finder, then cached for
				// every later respawn.
				_playerPrefab = prefabs.Find(CharacterSelection.PrefabFinder).prefab;
			}
			return _playerPrefab;
		}
	}

	public List<CharacterPrefabLink> prefabs;

	public Transform spawnPoint;

	public FlockCreator addToFlock;
	
	private GameObject _playerPrefab;

	private Transform _activePlayer;

	public Transform activePlayer
	{
		get
		{
			return _activePlayer;
		}
		private set
		{
			_activePlayer = value;
		}
	}

	private CameraControl _cameraControl;

	private CameraControl cameraControl
	{
		get
		{
			if (_cameraControl == null)
			{
				_cameraControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");
			}
			return _cameraControl;
		}
	}

	void Awake()
	{
		GameObject go = GameObject.FindWithTag("PlayerCharacter");

		if(go == null)
		{
			// The first spawn has no fade, while respawns from events fade in.
			SpawnPlayer(false);
		}
		else
		{
			activePlayer = go.transform;

			Debug.LogWarning("ACHTUNG: A version of the Player is already present in the scene!!!");
		}

		GameEvents.gameStateEvent.Subscribe(OnStateChange);
	}

	void OnDestroy()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnStateChange);
	}

	public void OnStateChange(GameEventType eventType)
	{
		if (eventType == GameEventType.CleanupPlayer)
		{
			SpawnPlayer(true);
			// StartRespawnPlayer is raised only after the new player exists.
			GameEvents.OnGameStateEvent(GameEventType.StartRespawnPlayer);
		}
	}

	public void SpawnPlayer(bool fadeIn)
	{
		if (activePlayer != null)
		{
			Hierarchy.SafeDestroy(activePlayer.gameObject);
		}

		GameObject go = (GameObject)Instantiate(playerPrefab, spawnPoint.position, spawnPoint.rotation);

		activePlayer = go.transform;

		if(addToFlock != null)
		{
			addToFlock.AddToFlock(go);
		}

		if (cameraControl != null)
		{
			// The play camera takes the new player, then hard-cuts to it so it does not glide from
			// the old player's position.
			((PlayCam)cameraControl.mainScript).target = activePlayer;
			cameraControl.HardCut(cameraControl.mainScript);
			cameraControl.mainScript.OnStartMoving();
		}

		if (fadeIn)
		{
			Fader.Maxxed();
			Fader.FadeIn(1f);
		}

	}
}
