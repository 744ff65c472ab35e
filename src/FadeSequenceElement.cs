/*
 * Fades a group of HUD elements together and returns a coroutine lasting the fade duration, so
 * callers can yield on it to wait for the group.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class FadeSequenceElement : MonoBehaviour {
	
	public HUDElement[] hudElements;
	public float fadeDuration = 0.3f;

	public Coroutine Fade(float targetAlpha) { return Fade(targetAlpha, fadeDuration); }
	
	public Coroutine Fade(float targetAlpha, float duration) {
		
		foreach (HUDElement e in hudElements) {
			e.Fade(targetAlpha, duration);
		}
		return StartCoroutine("DoFade", duration);
	}
	
	public IEnumerator DoFade(float duration) {
		Timer t = new Timer(duration);
		while (t)
		{
			yield return null;
		}
	} 
}
