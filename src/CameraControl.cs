/*
 * Drives one camera from a stack of weighted layers, where each layer holds camera scripts and
 * fades or cuts between them. CrossFade and HardCut create a layer the first time its number is
 * used, then pass the request to that layer. In each LateUpdate, unless automatic updating is off,
 * UpdateCamera blends the layers' poses by weight with the camera's own pose. It then adds offsets
 * from the additive scripts and writes the result to the camera. The blended field of view goes to
 * every camera under it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CameraControl : MonoBehaviour {
	public	Camera						mainCamera;
	/// <summary>
	/// Filled in Awake from mainCamera's GetComponentsInChildren, which includes mainCamera itself;
	/// each one gets the blended field of view.
	/// </summary>
	private	Camera[]					allCameras;
	public	CameraScript				mainScript;
	
	public	AdditiveCameraScript		defaultAdditiveScript;
	
	/// <summary>
	/// Kept sorted by descending layerNumber, so higher-numbered layers claim weight first in
	/// UpdateCamera.
	/// </summary>
	public	List<CameraLayer>			layers			= new List<CameraLayer>(4);
	/// <summary>
	/// Maps a layer number to the same CameraLayer objects held in layers.
	/// </summary>
	private	Dictionary<int, CameraLayer>layerIndex		= new Dictionary<int, CameraLayer>(4);
	private List<AdditiveCameraScript>	additiveCameraScripts = new List<AdditiveCameraScript>(2);
	
	public	bool						updateAutomatically	= true;
	
	void Awake () {
		if(mainCamera == null) {
			mainCamera = camera;
		}
		
		allCameras = mainCamera.GetComponentsInChildren<Camera>();
	}
	
	/// <summary>
	/// Applies the default scripts, then stays disabled for one frame so LateUpdate skips that
	/// frame before it resumes.
	/// </summary>
	IEnumerator Start () {
		if(defaultAdditiveScript)
			AddAdditiveCamera(defaultAdditiveScript);
		
		if(mainScript)
			HardCut(mainScript);
		
		enabled = false;
		yield return null;
		
		enabled = true;
	}
	
	public void AddAdditiveCamera (AdditiveCameraScript c)
	{
		additiveCameraScripts.Add(c);
	}
	
	public void RemoveAdditiveCamera (AdditiveCameraScript c)
	{
		additiveCameraScripts.Remove(c);
	}
	
	/// <summary>
	/// Routes the request to the numbered layer, creating the layer if it is missing; the returned
	/// coroutine ends when that layer's fade ends.
	/// </summary>
	public Coroutine CrossFade (CameraScript script, float duration, int layer, EasingType t, bool useTimeScale)
	{
		CameraLayer cameraLayer = null;
		if(!layerIndex.TryGetValue(layer, out cameraLayer))
			cameraLayer = CreateLayer(layer);
		
		return cameraLayer.CrossFade(script, duration, t, useTimeScale);
	}
	
	/// <summary>
	/// The shorter overloads default to layer 0, no easing and scaled time.
	/// </summary>
	public Coroutine CrossFade (CameraScript script, float duration)
	{	
		return CrossFade(script, duration, 0, EasingType.none, true);
	}
	
	public Coroutine CrossFade (CameraScript script, float duration, int layer)
	{	
		return CrossFade(script, duration, layer, EasingType.none, true);
	}
	
	public Coroutine CrossFade (CameraScript script, float duration, EasingType t) {
		return CrossFade(script, duration, 0, t, true);
	}

	
	/// <summary>
	/// Uses the same lookup as CrossFade; the layer's HardCut acts at once and returns null, so
	/// there is nothing to wait on.
	/// </summary>
	public Coroutine HardCut (CameraScript script, int layer) {
		CameraLayer cameraLayer = null;
		if(!layerIndex.TryGetValue(layer, out cameraLayer))
			cameraLayer = CreateLayer(layer);
	
		return cameraLayer.HardCut(script);
	}
	
	public Coroutine HardCut(CameraScript script) {
		return HardCut(script, 0);
	}
	
	/// <summary>
	/// The reversed comparison gives descending order.
	/// </summary>
	static int CompareCameraLayers (CameraLayer a, CameraLayer b) {
		return b.layerNumber.CompareTo(a.layerNumber);
	}
	
	CameraLayer CreateLayer (int i) {
		CameraLayer newLayer = new CameraLayer(this, i);
		
		layers.Add(newLayer);
		layerIndex.Add(i, newLayer);
		
		layers.Sort(CompareCameraLayers);
		
		return newLayer;
	}
	
	/// <summary>
	/// Does nothing for an unknown number; a fade still running on a removed layer no longer
	/// reaches the camera, because UpdateCamera only reads layers.
	/// </summary>
	public void RemoveLayer (int i) {
		if(layerIndex.ContainsKey(i)) {
			CameraLayer layer = layerIndex[i];
			layerIndex.Remove(i);
			layers.Remove(layer);
		}
	}
	
	void LateUpdate() {
		if(updateAutomatically)
			UpdateCamera();
	}
	
	/// <summary>
	/// Reads the current pose as the starting point, so a layer with no script hands back the
	/// camera's own values unchanged.
	/// </summary>
	public void UpdateCamera () {
		Vector3	pos = mainCamera.transform.position;
		Vector3 fwd = mainCamera.transform.forward;
		Vector3 up	= mainCamera.transform.up;
		
		Vector3 totalPosition	= Vector3.zero;
		Vector3 totalFwd		= Vector3.zero;
		Vector3	totalUp			= Vector3.zero;
		
		float	totalFov		= mainCamera.fieldOfView;
		
		float	calculatedFOV	= 0f;
		float	calculatedFrac	= 0f;
		foreach (var layer in layers) {
			Vector3 p = pos;
			Vector3 f = fwd;
			Vector3 u = up;
			float fov = totalFov;
			// Equals the layer's weight capped at the weight still unclaimed: with weights 0.7
			// then 0.6, the first takes 0.7 and the second takes 0.6 + (1 - 1.3) = 0.3, after
			// which the loop stops at 1.
			float weightFrac = Mathf.Clamp01 (layer.weight + Mathf.Min (1 - (calculatedFrac + layer.weight), 0)) ;
			if (weightFrac > 0) {
				calculatedFrac		+= weightFrac;
				// Each layer starts from the camera's own pose and field of view, not from the
				// previous layer's result.
				layer.GetPositionAndLookVector(ref p, ref f, ref u, ref fov);
				totalPosition		+= p * weightFrac;
				totalFwd			+= f * weightFrac;
				totalUp				+= u * weightFrac;
				
				
				calculatedFOV		+= fov * weightFrac;
			}
			if (calculatedFrac >= 1f)
				break;
		}
		
		// The weighted sums fill the claimed weight; the camera's own pose fills the rest.
		pos		= pos * (1 - calculatedFrac) + totalPosition;
		fwd		= fwd * (1 - calculatedFrac) + totalFwd;
		up		= up * (1 - calculatedFrac) + totalUp;
		totalFov = totalFov * (1 - calculatedFrac) + calculatedFOV;
		
		Vector3 posOffset = Vector3.zero;
		
		// Additive scripts run in the order they were added, and each adds to the shared offset
		// using the blended directions; they move position only.
		foreach(AdditiveCameraScript script in additiveCameraScripts) {
			script.GetPositionOffset(ref posOffset, fwd, up);
		}
		
		pos += posOffset;

		mainCamera.transform.position = pos;
		// LookRotation needs a nonzero forward; if the directions cancel to zero, the previous
		// rotation is kept.
		if(fwd.magnitude != 0f)
			mainCamera.transform.rotation = Quaternion.LookRotation(fwd, up);
		
		foreach(Camera c in allCameras) {
			c.fieldOfView = totalFov;
		}
	}
}
