/*
 * Camera script that sits at its own transform and faces its target, or looks along its own
 * forward without one; up is either world up or the transform's up.
 */
using UnityEngine;

public class CameraFixedSpot : TargetedCameraScript {
	public	bool forceWorldUp;
	
	private Transform _trans;
	
	private Transform trans {
		get {
			if(_trans == null)
				_trans = transform;
			return _trans;
		}
	}
	
	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 fwd, ref Vector3 up) {
		pos = trans.position;
		
		if(target != null) {
			targetPosition = target.position;
		}
		
		// A targetPosition of exactly zero counts as unset.
		if(targetPosition != Vector3.zero) {
			fwd = (targetPosition - pos).normalized;
		} else {
			fwd = trans.forward;
		}
		
		if(forceWorldUp)
			up = Vector3.up;
		else
			up = transform.up;
	} 
}
