/*
 * Gathers the camera's CameraControl, CamOffset and CamZoom in Awake, registers the zoom and then
 * the offset as additive cameras on the control, and exposes them to other scripts.
 */
using UnityEngine;

public class CamDirector : MonoBehaviour {

	[HideInInspector]
	public PlayCam playCam;
	[HideInInspector]
	public CameraControl control;

	public CamZoom zoomControl {get; private set;}
	public CamOffset offset {get; private set;}

	void Awake() {
		control = GetComponent<CameraControl>();
		offset = GetComponent<CamOffset>();
		zoomControl = GetComponent<CamZoom>();
		
		control.AddAdditiveCamera(zoomControl);
		control.AddAdditiveCamera(offset);
	}

}
