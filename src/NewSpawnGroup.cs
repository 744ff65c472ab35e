using UnityEngine;

/// <summary>
/// Hands out its spawn points in turn, so successive spawns do not stack on one point.
/// </summary>
public class NewSpawnGroup : MonoBehaviour {
	public Transform[] spawnPoints = new Transform[0];

	private int next;

	/// <summary>
	/// With offCamera, points in the main camera's view are passed over; if every point is in
	/// view, the next in turn is used anyway.
	/// </summary>
	public SpawnPoint GetFreePosition(bool offCamera) {
		Transform point = spawnPoints[next % spawnPoints.Length];
		for(int i = 0; i < spawnPoints.Length && offCamera; i++) {
			Transform p = spawnPoints[(next + i) % spawnPoints.Length];
			if(!InView(p.position)) {
				point = p;
				next += i;
				break;
			}
		}
		next = (next + 1) % spawnPoints.Length;
		return new SpawnPoint(point.position, point.rotation);
	}

	static bool InView(Vector3 position) {
		Camera cam = Camera.main;
		if(cam == null)
			return false;
		Vector3 v = cam.WorldToViewportPoint(position);
		return v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
	}
}
