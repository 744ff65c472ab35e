/*
 * Flashes a renderer by swapping its materials for per-instance copies of glowMaterials. The
 * copies' _FresCol alpha fades from 0 to 1 over fadeInTime and back to 0 over fadeOutTime, and
 * then the original materials are restored. Glow stops any running flash and starts over, so a new
 * hit cuts the previous flash short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


// applies a basic flash from one set of materials to another,
// and back again. Doesn't do anything fancy; for multiple renderers etc
// do it yourself!
public class BasicHitFlash : MonoBehaviour {
	
	public Renderer renderer;
	public Material[] glowMaterials;
	public float fadeInTime = 0.1f;
	public float fadeOutTime = 0.3f;
	private Material[] origMaterials;
	private Material[] myGlowMaterials;
	
	protected virtual void Start () {
		SetupMaterials();
	}
	
	private void SetupMaterials() {
		origMaterials = renderer.materials;
		// Copies leave glowMaterials untouched, so SetGlowAlpha can read the base colour from them
		// every frame.
		myGlowMaterials = new Material[glowMaterials.Length];
		for(int i = 0; i < glowMaterials.Length; i++) {
			myGlowMaterials[i] = new Material(glowMaterials[i]);
		}
	}
	
	public Coroutine Glow() {
		StopCoroutine("DoGlow");
		return StartCoroutine("DoGlow");
	}
	
	IEnumerator DoGlow() {
		
		renderer.materials = origMaterials;
		yield return null;
		renderer.materials = myGlowMaterials;
		this.SetGlowAlpha(0.0f);

		Timer timer = new Timer(fadeInTime);
		
		// The Timer is tested as a bool while it runs, and its progress goes from 0 to 1.
		while (timer) {
			this.SetGlowAlpha(timer.progress);
			yield return null;
		}
		timer = new Timer(fadeOutTime);

		while (timer) {
			this.SetGlowAlpha(1.0f - timer.progress);
			yield return null;
		}
		renderer.materials = origMaterials;
		
	}
	
	void SetGlowAlpha(float alpha) {
		for(int i = 0; i < myGlowMaterials.Length; i++) {
			Material m = myGlowMaterials[i];
			// Only the w channel of the source colour is replaced, so each copy keeps its base
			// colour at the given alpha.
			Vector4 col = glowMaterials[i].GetVector("_FresCol");
			col.w = alpha;
			m.SetVector("_FresCol", col);
		}
	}

}
