using UnityEngine;

/// <summary>
/// A wall that holds the player in until a wave is cleared; Destroy removes it.
/// </summary>
public class WaveBarrier : MonoBehaviour {
	public void Destroy() {
		Object.Destroy(gameObject);
	}
}
