/*
 * While the main camera is within minimumCameraDistance, moves this object every frame to the
 * camera's x and y. Those values are clamped to mainCollider's bounds, and z stays at the value
 * from Awake. Farther away, the object stays where it was last put.
 */
using UnityEngine;

public class CameraDependentBlockSounds : MonoBehaviour 
{
    public  Collider    mainCollider;
	
	private	Transform	_cameraTransform;
	private	Transform	cameraTransform {
		get {
			if(_cameraTransform==null) _cameraTransform=Camera.main.transform;
			return _cameraTransform;
		}
	}
	
	private	Transform	_trans;
	private	Transform	trans {
		get {
			if(_trans==null) _trans = transform;
			return _trans;;
		}
	}
	
	private	Vector3		startPosition;
	
	public	float		minimumCameraDistance	= 30;
	
	private	float		sqrCamDistance;
	
	void Awake () 
	{
		startPosition	= trans.position;
		// Squared once so LateUpdate can compare sqrMagnitude without a square root; the default
		// 30 gives 900.
		sqrCamDistance	= minimumCameraDistance * minimumCameraDistance;
	}
	
	void LateUpdate ()
	{
		Vector3 diff	= cameraTransform.position - trans.position;
		
		if ( diff.sqrMagnitude > sqrCamDistance )
			return;
		
		// Clamp the camera's x and y position to the block's bounds
		Bounds b		= mainCollider.bounds;
        float newX      = Mathf.Clamp(cameraTransform.position.x, b.min.x, b.max.x);
        float newY      = Mathf.Clamp(cameraTransform.position.y, b.min.y, b.max.y);

        Vector3 newCamPosition	= new Vector3 ( newX, newY, startPosition.z );
		trans.position 			= newCamPosition;
	}
}
