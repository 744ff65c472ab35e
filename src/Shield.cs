/*
 * Animates a shield bubble that follows parent, turns relative to the main camera and pulses.
 * Start plays the ScaleIn pop and polls the scaledIn flag until the pop ends. It then runs
 * ArcSpawner and Swell, both started by name so that End can stop them by name before it shrinks,
 * fades and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class Shield : MonoBehaviour {
	
	public Transform parent;
	public Transform arc;
	
	public float pulse;
	
	public Transform sphere;
	
	bool scaledIn = false;
	
	[Serializable]
	public class MaterialSet {
		public Renderer renderObject;
		public float minVal;
		public float maxVal;
	}
	public List<MaterialSet> renderers;
	
	Transform _camTrans;
	Transform _trans;
	
	
	Transform camTrans {
		get {
			if(_camTrans == null) {
				_camTrans = Camera.main.transform;
			}
			return _camTrans;
		}
	}
	
	Transform trans {
		get {
			if(_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}
	
	IEnumerator Start () {
		StartCoroutine("ScaleIn");
		while(!scaledIn) {
			yield return null;
		}
		StartCoroutine("ArcSpawner");
		StartCoroutine("Swell");
	}
	
	IEnumerator ScaleIn() {
		Vector3 sphereOrigScale = sphere.localScale;
		// Sets the overshoot target by adding 0.2 to each axis, so an original scale of 1 pops up
		// to 1.2 before settling back.
		Vector3 sphereMaxScale = new Vector3(sphereOrigScale.x + 0.2f, sphereOrigScale.y + 0.2f, sphereOrigScale.z + 0.2f);
		
		Timer t = new Timer(0.15f);
		while(t) {
			sphere.localScale = Vector3.Lerp(new Vector3(0,0,0), sphereMaxScale, EasingFunction.easeOut.Ease(t.progress));
			yield return null;
		}
		Timer t2 = new Timer(0.1f);
		while(t2) {
			sphere.localScale = Vector3.Lerp(sphereMaxScale, sphereOrigScale, EasingFunction.easeInOut.Ease(t2.progress));
			yield return null;
		}
		sphere.localScale = sphereOrigScale;
		scaledIn = true;
	}
	
	IEnumerator ArcSpawner() {
		while(true) {
			GameObject go = Instantiate(arc.gameObject, sphere.position, UnityEngine.Random.rotation) as GameObject;
			// Each arc tracks the sphere's position through ShieldArc and removes itself after its
			// own lifetime.
			go.GetComponent<ShieldArc>().parent = sphere;
			
			yield return new WaitForSeconds(pulse);
		}
	}
	
	/// <summary>
	/// Each half of the cycle lasts pulse*2, so a pulse of 0.5 gives one-second halves and a
	/// two-second breath. The scale moves between 1.05 and 1 whatever the sphere's original scale
	/// was.
	/// </summary>
	IEnumerator Swell() {
		
		Vector3 fullScale = Vector3.one * 1.05f;
		
		while(true) {
			Timer t2 = new Timer(pulse * 2); 

			while(t2) {
				foreach(MaterialSet mat in renderers) {
					Material fadeMat = mat.renderObject.material;

					Color color = fadeMat.GetColor("_Color");
					color.a = Mathf.Lerp(mat.maxVal, mat.minVal, t2.progress);
					fadeMat.SetColor("_Color", color);
				}
				
				sphere.localScale = Vector3.Lerp(fullScale, Vector3.one,  EasingFunction.easeInOut.Ease(t2.progress));
				yield return null;
			}
			
			sphere.localScale = Vector3.one;
			
			Timer t = new Timer(pulse * 2); 
			while(t) {
				foreach(MaterialSet mat in renderers) {
					Material fadeMat = mat.renderObject.material;
					
					Color color = fadeMat.GetColor("_Color");
					color.a = Mathf.Lerp(mat.minVal, mat.maxVal, t.progress);
					fadeMat.SetColor("_Color", color);
				}
				sphere.localScale = Vector3.Lerp(Vector3.one, fullScale, EasingFunction.easeInOut.Ease(t.progress));
				yield return null;
			}
			
			sphere.localScale = fullScale;
			yield return null;
			
		}
		
		
	}
	
	public void DoEnd() {
		StartCoroutine(End());
	}
	
	IEnumerator End() {
		// These names match the string StartCoroutine calls in Start, which Unity needs in order
		// to stop a coroutine by name.
		StopCoroutine("Swell");
		StopCoroutine("ArcSpawner");

		// The shrink starts from the sphere's current scale.
		Vector3 fullScale = sphere.localScale;
		Timer t = new Timer(0.5f);
		while(t) {
			
			foreach(MaterialSet mat in renderers) {
				Material fadeMat = mat.renderObject.material;
				
				Color color = fadeMat.GetColor("_Color");
				// Fades each renderer from its maxVal alpha down to fully transparent over the
				// half-second.
				color.a = Mathf.Lerp(mat.maxVal, 0, t.progress);
				fadeMat.SetColor("_Color", color);
			}
			
			sphere.localScale = Vector3.Lerp(fullScale, Vector3.zero, EasingFunction.easeInOut.Ease(t.progress));
			yield return null;
		}
		
		yield return null;
		
		Destroy(gameObject);
	}
	
	void Update () {
		trans.position = parent.position;
		// Keeps the shield's forward axis on the camera's right direction and uses the shield's
		// current up as the up hint.
		trans.LookAt(trans.position + camTrans.rotation*Vector3.right, trans.rotation * Vector3.up);
		
	}
}
