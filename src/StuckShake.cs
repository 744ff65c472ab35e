/*
 * Shakes the camera with a fixed power whenever the linked stuck action fires.
 */
using UnityEngine;

public class StuckShake : MonoBehaviour {
	public AI_A_GetStuck stuckAction;
	public float shakePower = 0.1f;
	
	private CameraControl _control;
	public CameraControl control {
		get {
			// The camera control and its shaker are looked up on first use and looked up again if
			// the cached reference becomes null.
			if(_control == null) {
				_control = Hierarchy.GetComponentWithTag<CameraControl>();
			}
			return _control;
		}
	}
	
	private CameraShaker _shaker;
	public CameraShaker shaker {
		get {
			if(_shaker == null) {
				_shaker = control.GetComponentInChildren<CameraShaker>();
			}
			return _shaker;
		}
	}
	
	void Awake() {
		stuckAction.onGetStuck.Subscribe(Shake);
	}
	
	void OnDestroy() {
		// The null check lets destruction proceed when no stuck action is assigned.
		if(stuckAction != null) {
			stuckAction.onGetStuck.Unsubscribe(Shake);
		}
	}
	
	protected void Shake() {
		shaker.Shake(shakePower);
	}
}
