/*
 * Keeps the dome at the camera-to-dome offset recorded in Awake, so it moves with the camera's
 * position but not its rotation. The update happens in LateUpdate, which runs after all Update
 * calls.
 */
using UnityEngine;

public class SkyDomeToCamera : MonoBehaviour {
	
	Transform _trans;
	Transform _camTrans;
	Vector3 offset;
	
	Transform trans {
		get {
			if(_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	Transform camTrans {
		get {
			if(_camTrans == null) {
				_camTrans = Camera.main.transform;
			}
			return _camTrans;
		}
	}
	
	void Awake () {
		offset = camTrans.position - trans.position;	
	}
	
	void LateUpdate () {
		trans.position = camTrans.position - offset;
	}
}
