using UnityEngine;

/// <summary>
/// Drops a random pickup where a Destructable breaks, under the current respawn group.
/// </summary>
public class PickupManager : MonoBehaviour {
	public GameObject[] pickupPrefabs = new GameObject[0];

	public PickupRespawnGroup currentPickupRespawnGroup;

	public void SpawnPickups(Destructable destructable) {
		if(pickupPrefabs.Length == 0)
			return;
		GameObject prefab = Arrays.PickRandom(pickupPrefabs);
		GameObject go = (GameObject)Instantiate(prefab, destructable.transform.position, prefab.transform.rotation);
		if(currentPickupRespawnGroup != null)
			go.transform.parent = currentPickupRespawnGroup.transform;
	}
}
