/*
 * Camera script that reports its own transform's position and axes, so a camera using it takes
 * this object's placement.
 */
using UnityEngine;

public class FrozenCam : CameraScript {

	private Transform _trans;
	private Transform trans {
		get {
			if(_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}

	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up ) {
		pos = trans.position;
		forward = trans.forward;
		up = trans.up;		
	}
	
}
