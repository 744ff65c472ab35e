/*
 * Places the player character at a start point or a saved respawn point and snaps it onto the
 * ground below with a short downward raycast. It announces each step as a game-state event. The
 * respawn point lives in static fields, so it outlasts the scene reload this component runs on
 * CleanupPlayer. The static RepositionPlayer methods go through the instance set in Start, so a
 * live RespawnManager must exist.
 */
using UnityEngine;
using System.Collections;

public class RespawnManager : MonoBehaviour {
	private static RespawnManager instance;

	private static Vector3 respawnPosition;
	private static Vector3 respawnForward;
	private static Vector3 currentCheckpoint;

	public LayerMask surfaceLayers;
	
	public float surfaceCheckHeight = 2.0f;
	public float surfaceCheckDistance = 3.0f;
	public float surfaceClearanceMargin = 0.02f;
	
	Character _playerCharacter;
	public Transform initialStartPosition;
	
	public Character playerCharacter {
		get {
			if(_playerCharacter == null) {
				_playerCharacter = Hierarchy.GetComponentWithTag<Character>("PlayerCharacter");
			}
			return _playerCharacter;
		}
	}

    /// <summary>
    /// A zero position marks that no point is saved, so after this the next Start uses
    /// initialStartPosition.
    /// </summary>
    public static void Reset() {
        respawnPosition = Vector3.zero;
        respawnForward = Vector3.zero;
    }

	public static void SaveRespawnPosition(Transform respawnPos) {
		respawnPosition = respawnPos.position;
		respawnForward = respawnPos.forward;
	}
	
	public static void RepositionPlayer(Transform targetPosition) {
		RepositionPlayer(targetPosition.position, targetPosition.forward);
	}
	
	public static void RepositionPlayer(Vector3 targetPosition, Vector3 targetForward) {
		instance.StartCoroutine(instance.DoRespawn(targetPosition, targetForward));
	}
	
	IEnumerator Start() {
		instance = this;
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);

		// Resumes on a later frame, after this frame's Start calls have run, before moving the
		// player.
		yield return null;

		if(respawnPosition == Vector3.zero) {
			RepositionPlayer(initialStartPosition.position, initialStartPosition.forward);
		} else {
			RepositionPlayer(respawnPosition, respawnForward);
		}
	}
	
	void OnDestroy() {
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}
	
	

	IEnumerator DoRespawn( Vector3 targetPosition, Vector3 targetForward ) {
		GameEvents.OnGameStateEvent(GameEventType.StartRespawnPlayer);
		playerCharacter.rootTransform.position = targetPosition;
		playerCharacter.rootTransform.forward = targetForward;
		
		RaycastHit hit;
		// The ray starts surfaceCheckHeight above the target and reaches surfaceCheckDistance
		// down. With the defaults and a target at y=10, it covers y=12 to y=9, and a hit at y=9.5
		// puts the player at 9.52.
		if(Physics.Raycast(targetPosition + Vector3.up * surfaceCheckHeight, Vector3.down, out hit, surfaceCheckDistance, surfaceLayers)) {
			playerCharacter.rootTransform.position = hit.point + Vector3.up * surfaceClearanceMargin;
		}
		
		GameEvents.OnGameStateEvent(GameEventType.ApplyRespawnPlayer);
		
		// FinishRespawnPlayer is sent one frame after ApplyRespawnPlayer.
		yield return null;
		GameEvents.OnGameStateEvent(GameEventType.FinishRespawnPlayer);
		
	}

	public void OnGameEvent(GameEventType eventType) {
		if(eventType == GameEventType.CleanupPlayer) {				
			// Reloads the current scene, and the static respawn fields survive the reload.
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
