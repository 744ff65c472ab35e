/*
 * Plays an impact sound at this object's position whenever the linked stuck action fires,
 * subscribing in Awake and unsubscribing on destroy.
 */
using UnityEngine;

public class StuckSound : MonoBehaviour {
	public AI_A_GetStuck stuckAction;
	public AudioAsset stuckImpactSound;
	
	void Awake() {
		stuckAction.onGetStuck.Subscribe(PlaySound);
	}
	
	void OnDestroy() {
		if(stuckAction != null) {
			stuckAction.onGetStuck.Unsubscribe(PlaySound);
		}
	}
	
	protected void PlaySound() {
		AudioPlayer.Blast(stuckImpactSound, transform.position);
	}
}
