/*
 * Additive camera script that pushes the position along the forward direction by a requested
 * distance, smoothed with SmoothDamp. It uses the same master lock as CamOffset.
 */
using UnityEngine;

public class CamZoom : AdditiveCameraScript {
	private float wantedOffset;
	private Vector3 velocity;
	private Vector3 lastOffset;
	private float damping;
	private bool masterZoom = false;
	private bool masterCall = false;

	public float currentZoom {get {return wantedOffset;}}
	
	public void SetZoom(float amount, float damping) {
		if(masterZoom && !masterCall) {
			return;
		}
		this.wantedOffset = amount;
		this.damping = damping;
	}

	public void SetZoom(float amount, float damping, bool masterZoom) {
		masterCall = masterZoom;
		this.masterZoom = masterZoom;
		SetZoom(amount, damping);
		masterCall = false;
	}
	
	public override void GetPositionOffset(ref Vector3 offset, Vector3 fwd, Vector3 up) {
		// Replaces the incoming offset with a damped value that moves from last frame's result
		// toward that offset plus fwd times the zoom amount.
		offset = Vector3.SmoothDamp(this.lastOffset, offset + fwd * wantedOffset, ref velocity, this.damping);
		lastOffset = offset;
	}
	
}
