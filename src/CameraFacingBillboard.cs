/*
 * Each frame turns the object so its forward runs along the main camera's right axis and its up
 * matches the camera's up.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour 
{
	private	Transform	_camTrans;
	private	Transform	camTrans {
		get { 
			if( _camTrans == null ) {
				_camTrans = Camera.main.transform;
			}
			return _camTrans;
		}
	}
	
	private	Transform	_trans;
	private	Transform	trans {
		get {
			if( _trans == null ) {
				_trans = transform;
			}
			return _trans;
		}
	}

	
	void Update () 
	{
		trans.LookAt( trans.position + camTrans.rotation * Vector3.right, camTrans.rotation * Vector3.up );
	}
}
