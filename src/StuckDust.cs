/*
 * Spawns the dust effect whenever the linked stuck action fires, and unsubscribes on destroy.
 */
using UnityEngine;

public class StuckDust : MonoBehaviour {
	public AI_A_GetStuck stuckAction;
	public GameObject dustEffect;
	public float dustHeightOffset = 3;
	
	
	void Awake() {
		stuckAction.onGetStuck.Subscribe(PlayDust);
	}

	protected void PlayDust() {
		GameObject dust = (GameObject) Instantiate(dustEffect, transform.position, Quaternion.identity);
		// The offset is added after spawning, so the default of 3 places the dust 3 units above
		// this object.
		dust.transform.position += Vector3.up * dustHeightOffset;
	}
		
	void OnDestroy() {
		if(stuckAction != null) {
			stuckAction.onGetStuck.Unsubscribe(PlayDust);
		}
	}
		
}
