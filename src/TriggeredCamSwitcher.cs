/*
 * Cross-fades the scene's CameraControl to switchTo on the given layer when the player's collider
 * enters, and fades that layer back to null when it leaves.
 */
using UnityEngine;

public class TriggeredCamSwitcher : MonoBehaviour {
	
	public CameraScript switchTo;
	public float duration = 2f;
	public int layer = 1;
	private int cachedLayer;
	public EasingType easing;
	private CameraControl camControl;
	
	void Awake() {
		camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
	}
	
	void OnTriggerEnter(Collider c) {
		if(!IsPlayer(c)) {
			return;
		}
		// The layer is cached on entry so the exit fades the same layer even if the field changes
		// meanwhile.
		cachedLayer = layer;
		camControl.CrossFade(switchTo, duration, layer, easing, false);
	}
	
	void OnTriggerExit(Collider c) {
		if(!IsPlayer(c)) {
			return;
		}
		camControl.CrossFade(null, duration, cachedLayer, easing, false);
	}
	
	bool IsPlayer(Collider c) {
		return c.gameObject.tag == "PlayerCharacter";
	}
}
