/*
 * Follow camera that eases toward a point offset from the target and looks slightly ahead of the
 * target's movement. Tracked velocity shifts the look point sideways and vertically within clamps,
 * and pulls the camera back as speed grows. block freezes both position and look direction. After
 * the player respawns, the next frame jumps straight to the position set in OnStartMoving instead
 * of easing.
 */
using UnityEngine;

public class PlayCam : CameraScript {
	public float easeAmount = 1.5f;	
	public Vector3 positionOffset = new Vector3(0,3,8);
	public Vector3 targetOffset = Vector3.up * 1.5f;
	
	public float lookDirectionOffset = 1.5f;
	public float maxXoffset = 2f;
	public float maxYoffset = 1.5f;
	
	public float fieldOfView = 45;
	
	public Transform target;
	
	public bool block = false;
	
	private Vector3 lastPos;
	private Vector3 lastFwd;
	private Vector3 velocity;
	private Vector3 rotationVelocity;
	
	private VelocityTracker track;
	
	private bool wasReset = false;
	
	void Awake() {
		track = new VelocityTracker(target);
		Transform t = Camera.main.transform;
		lastPos = t.position;
		lastFwd = t.forward;
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
	}
	
	void OnDestroy() {
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}
	
	public void OnGameEvent(GameEventType eventType) {
		switch(eventType) {
			case GameEventType.FinishRespawnPlayer:
				wasReset = true;
				StartMoving();
				break;
		}
	}
	
	public override void OnStartMoving() {
		// A new target (the spawned player) gets its own velocity tracker.
		if(track.target != target)
			track = new VelocityTracker(target);
		Vector3 focus = target.position + targetOffset;
		// The camera goes positionOffset from the focus, less one unit along that direction; e.g.
		// (0,3,8) has length about 8.54, so it sits about 7.54 units away.
		Vector3 cameraTarget = focus + positionOffset - (positionOffset).normalized;
		
		lastPos = cameraTarget;
	}
	
	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 fwd, ref Vector3 up) {
	    up = Vector3.up;
	       
	    //When we're reset, the position may have been thrown waaay back there,
	    //so we unthrow it. Likely the camera is in clipping range.	    
		if(wasReset) {
			pos = lastPos;
			wasReset = false;
			return;
		}
		
		// Velocity x is clamped to plus or minus maxXoffset and the target's facing adds a lead;
		// e.g. velocity x of 5 with maxXoffset 2 gives 2.
		float xOffset =  Mathf.Clamp(track.velocity.x, -maxXoffset, maxXoffset) + (target.forward * lookDirectionOffset).x;
		float yOffset =  Mathf.Clamp(track.velocity.y, -maxYoffset, maxYoffset);

		Vector3 velOffset = new Vector3(xOffset,yOffset, 0);
		
		Vector3 focus = target.position + targetOffset;
		// Each unit of speed pulls the camera back 0.01 units along the offset direction.
		Vector3 cameraTarget = block ? lastPos : focus + positionOffset + Mathf.Abs(track.velocity.magnitude)*0.01f * -positionOffset.normalized;
		
		// The lerp factor is easeAmount times deltaTime, e.g. 1.5 at 60 fps gives 0.025, so each
		// frame covers that share of the remaining distance.
		pos = Vector3.Lerp(lastPos, cameraTarget, easeAmount * Time.deltaTime);
		
		if(!block) {
			Vector3 lookDirection = (focus + velOffset - pos).normalized;
			// While blocked, fwd keeps the value the caller passed in.
			fwd = Vector3.Lerp(lastFwd, lookDirection, easeAmount * Time.deltaTime); 						
		}
		
		lastPos = pos;
		lastFwd = fwd;
		// lookTarget only feeds the gizmo drawn when the object is selected.
		lookTarget = target.position + velOffset;
	}
	
	public override void GetFieldOfView(ref float fov) {
		fov = fieldOfView;
	}
	
	private Vector3 lookTarget;
	
	void OnDrawGizmosSelected() {
		Gizmos.DrawSphere(lookTarget, 0.3f);
	}
}
