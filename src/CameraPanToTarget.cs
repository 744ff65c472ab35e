/*
 * Camera script that moves from an origin transform to a destination transform over its duration,
 * easing with SmoothStep and optionally zooming the field of view. OnStartMoving applies any
 * override transforms, records the start values and starts the PanToTarget coroutine by name.
 * OnStopMoving stops it by the same name. GetPositionAndLookVector reports the current
 * interpolated position and faces the target if one is set, otherwise the interpolated rotation.
 */
using UnityEngine;
using System.Collections;

public class CameraPanToTarget : TargetedCameraScript {
	public	Transform	origin;
	public	Transform	destination;
	
	//used for overrides
	public	Transform	overrideStartPos;
	public	Transform	overrideEndPos;

	protected Vector3		startPosition;
	protected Vector3		destPosition;
	protected Vector3		currentPosition;
	
	protected Quaternion	startRotation;
	protected Quaternion	destRotation;
	protected Quaternion	currentRotation;
	
	public	bool		forceWorldUp;
	
	[HideInInspector]		public	bool	panning;
	public	float		startFov	= 60f;
	public	float		destFov		= 60f;
	public	bool		zoom		= false;
	
	float				currentFov;
	
	public override void OnStartMoving() {
		// Overrides move the origin and destination transforms themselves, so the change stays on
		// those transforms.
		if(overrideStartPos != null) {
			origin.position = overrideStartPos.position;
			origin.rotation = overrideStartPos.rotation;
		}
		// Without a destination there is nothing for the end override to move.
		if(overrideEndPos != null && destination != null) {
			destination.position = overrideEndPos.position;
			destination.rotation = overrideEndPos.rotation;
		}
		
		base.OnStartMoving();
		
		startPosition	= origin.position;
		startRotation	= origin.rotation;
		
		// With no destination, the pan holds at the origin.
		if(destination == null) {
			destPosition	= startPosition;
			destRotation	= startRotation;
		} else {
			destPosition	= destination.position;
			destRotation	= destination.rotation;
		}
		
		currentFov	= startFov;
		currentPosition = startPosition;
		currentRotation	= startRotation;
		
		// Started by name so that StopCoroutine with the same name can end it.
		StartCoroutine("PanToTarget");
	}
	
	public override void OnStopMoving ()
	{
		base.OnStopMoving();
		
		StopCoroutine("PanToTarget");
	}
	
	IEnumerator PanToTarget () {
		currentPosition = startPosition;
		currentRotation	= startRotation;
		currentFov 		= startFov;
		
		if(destination != null) {
			Timer timer = new Timer(duration);
			
	        while (timer) {
				// Both ends are read again each frame, so a moving origin or destination is
				// followed.
				startPosition = origin.transform.position;
				startRotation = origin.transform.rotation;
				
				destPosition = destination.transform.position;
				destRotation = destination.transform.rotation;
				//smooth step uses a hermite polynomial to interoplate
				float ease = Mathf.SmoothStep(0f, 1f, timer.progress);
			
				// For example, progress 0.25 eases to 3(0.25)² − 2(0.25)³ = 0.15625, so the motion
				// starts slowly.
				currentPosition	= Vector3.Lerp(startPosition, destPosition, ease);
				currentRotation	= Quaternion.Lerp(startRotation, destRotation, ease);
				// Without zoom, the field of view stays at startFov.
				if(zoom)
					currentFov	= Mathf.Lerp(startFov, destFov, ease);
				
				yield return null;
	        }
		} else {
			//no destination?  then our origin becomes our destination
			yield return null;
		}
	}

	public override void GetPositionAndLookVector (ref Vector3 pos, ref Vector3 forward, ref Vector3 up) {
		pos	= currentPosition;
		
		if(target != null)
			forward = (target.position - currentPosition).normalized;
		else
			forward = currentRotation * Vector3.forward;
		
		// Up is always world up in this script.
		up		= Vector3.up;
	}
	
	public override void GetFieldOfView (ref float fov) {
		fov = currentFov;
	}
}
