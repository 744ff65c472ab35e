using UnityEngine;

/// <summary>
/// Where and facing which way a NewSpawnGroup puts a new combatant.
/// </summary>
public struct SpawnPoint {
	public Vector3 position;
	public Quaternion rotation;

	public SpawnPoint(Vector3 position, Quaternion rotation) {
		this.position = position;
		this.rotation = rotation;
	}
}
