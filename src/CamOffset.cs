/*
 * Additive camera script that eases toward a requested offset, given in the camera's forward
 * frame, using SmoothDamp. A three-argument call with true locks the offset, so plain SetOffset
 * calls are ignored until another three-argument call passes false.
 */
using UnityEngine;

public class CamOffset : AdditiveCameraScript {
	
	private Vector3 lastOffset;
	private Vector3 wantedOffset;
	private Vector3 velocity;
	private float damping;
	private bool masterOffset = false;
	private bool masterCall = false;
	
	public Vector3 currentOffset { get {return wantedOffset;}}
	public bool active { get {return wantedOffset != Vector3.zero;}}
	
	public void SetOffset(Vector3 amount, float damping) {
		if(masterOffset && !masterCall) {
			return;
		}
		this.wantedOffset = amount;
		this.damping = damping;
	}
	
	public void SetOffset(Vector3 amount, float damping, bool masterOffset) {
		masterCall = masterOffset;
		this.masterOffset = masterOffset;
		SetOffset(amount, damping);
		masterCall = false;
	}
	
	public override void GetPositionOffset(ref Vector3 offset, Vector3 fwd, Vector3 up) {
		// The offset is rotated into the view frame; e.g. (0,0,1) becomes one unit along fwd. It
		// is then added to the incoming offset.
		lastOffset = Vector3.SmoothDamp(this.lastOffset, Quaternion.LookRotation(fwd) * wantedOffset, ref velocity, this.damping);
		offset += lastOffset;
	}
}
