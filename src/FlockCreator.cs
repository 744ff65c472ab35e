using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the flock: the spawned objects added to it, dropping those that have been destroyed.
/// </summary>
public class FlockCreator : MonoBehaviour {
	public List<GameObject> members = new List<GameObject>();

	public void AddToFlock(GameObject go) {
		members.RemoveAll(m => m == null);
		members.Add(go);
	}
}
