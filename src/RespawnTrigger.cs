/*
 * When any collider enters, points playerSpawner at respawnPosition and makes pickupRespawnGroup
 * the pickup manager's current group. The pickup manager is found once by Hierarchy lookup and
 * then cached.
 */
using UnityEngine;

public class RespawnTrigger : MonoBehaviour {
	
	PickupManager _pickupManager;
	public PlayerSpawner playerSpawner;
	public PickupRespawnGroup pickupRespawnGroup;
	
	public Transform respawnPosition;
	
	PickupManager pickupManager {
		get {
			if(_pickupManager == null) {
				_pickupManager = Hierarchy.GetComponentWithTag<PickupManager>();
			}
			return _pickupManager;
		}
	}
	
	bool triggered;
	
	void OnTriggerEnter(Collider other) {
		if(triggered) {
			return;
		}
		
		playerSpawner.spawnPoint = respawnPosition;
		pickupManager.currentPickupRespawnGroup = pickupRespawnGroup;
	}
}
