/*
 * Drives a power-arrow effect made of a camera cut under a time modifier and a glow that charges
 * up, bursts and fades. Camera pieces are found once through the object tagged CameraSystem and
 * cached in lazy properties. DoArrowCam and EndArrowCam work as a pair, adding and removing a time
 * modifier keyed on this component. DoGlow is a coroutine that chains ChargeEffect, a camera
 * shake, and then FadeGlow and GlowBlast running side by side.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerArrow : MonoBehaviour {

	public GameObject glow;
	
	[Serializable]
	public class CamSettings {
		public Vector3 cameraNormal = Vector3.right;
		public Vector3 targetOffset = new Vector3(0, 2, 0 );
		public float cameraDistance = 8;
		public float fieldOfView;
	}
	
	/// <summary>
	/// DoArrowCam reads only the first entry, so the list needs at least one element.
	/// </summary>
	public List<CamSettings> arrowCamPos;
	
	
	SpecialMoveCam _specialCam;
	GameObject _cameraSys;
	CameraControl _camControl;
	
	SpecialMoveCam specialCam {
		get {
			if(_specialCam == null) {
				_specialCam = cameraSys.GetComponent<SpecialMoveCam>();
			}
			return _specialCam;			
		}
	}
	
	GameObject cameraSys {
		get {
			if(_cameraSys == null) {
				_cameraSys = GameObject.FindWithTag("CameraSystem");
			}
			return _cameraSys;
		}
	}
	public CameraControl camControl {
		get {
			if(_camControl == null) {
				_camControl = cameraSys.GetComponentInChildren<CameraControl>();
			}
			return _camControl;
		}
	}

	/// <summary>
	/// Copies every field of arrowCamPos[0] into the special camera before cross-fading to it.
	/// </summary>
	public void DoArrowCam() {
		TimeManager.AddTimeModifier(this, 0.5f);
		specialCam.cameraNormal = arrowCamPos[0].cameraNormal;
		specialCam.targetOffset = arrowCamPos[0].targetOffset;
		specialCam.cameraDistance = arrowCamPos[0].cameraDistance;
		specialCam.fieldOfView = arrowCamPos[0].fieldOfView;
		camControl.CrossFade(specialCam, 1, 1);
	}
	
	/// <summary>
	/// Uses this component as the key, so it removes the modifier that DoArrowCam added. Passing
	/// null cross-fades away from the special camera.
	/// </summary>
	public void EndArrowCam() {		
		TimeManager.RemoveTimeModifier(this);
		camControl.CrossFade(null, 0.5f, 1);
	}
	
	public IEnumerator DoGlow() {
		StartCoroutine(ChargeEffect());
		// Matches ChargeEffect's 0.4 timer, so the shake, fade and blast begin about when the
		// charge-up ends.
		yield return new WaitForSeconds(0.4f);
		CameraShaker camShake= cameraSys.GetComponent("CameraShaker") as CameraShaker;
		camShake.Shake(0.2f, 20, 0.4f);
		StartCoroutine(FadeGlow());
		StartCoroutine(GlowBlast());
	}
	
	IEnumerator ChargeEffect() {
		Transform glowTrans = glow.transform;
		Vector3 origGlowScale = glowTrans.localScale;
		glow.renderer.enabled = true;
		Timer t = new Timer(0.4f);
		while(t) {
			glowTrans.localScale = Vector3.Lerp(Vector3.zero, origGlowScale, t.progress);
			yield return null;
		}
	}
	
	IEnumerator GlowBlast() {
		Transform glowTrans = glow.transform;
		Vector3 origGlowScale = glowTrans.localScale;
		Timer t = new Timer(0.2f);
		while(t) {
			glowTrans.localScale = Vector3.Lerp(origGlowScale, origGlowScale * 3, t.progress);
			yield return null;
		}
		// Restores the scale captured at the start, so the 3x blow-up does not carry into the next
		// DoGlow.
		glowTrans.localScale = origGlowScale;
		yield return null;
	}
	
	IEnumerator FadeGlow() {
		Renderer rennie = glow.renderer;
		Color glowOrigColor = rennie.material.GetColor("_TintColor");
		Timer t = new Timer(0.2f);
		while(t) {
			rennie.material.SetColor("_TintColor", new Color(glowOrigColor.r, glowOrigColor.g, glowOrigColor.b, Mathf.Lerp(1, 0, EasingFunction.easeOut.Ease(t.progress))));
			yield return null;
		}
		// Hides the glow and restores its original tint, so the next ChargeEffect starts from full
		// alpha again.
		rennie.enabled = false;
		rennie.material.SetColor("_TintColor", glowOrigColor);
		yield return null;
	}
}
