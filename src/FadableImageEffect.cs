/*
 * Lets an image effect's strength be faded over time by a coroutine.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public abstract class FadableImageEffect : ImageEffectBase
{
	public float effectStrength = 1;
	
	public Coroutine FadeStrength(float targetStrength, float duration)
	{
		// Stopping by name cancels an earlier fade, so only one fade writes effectStrength at a
		// time.
		StopCoroutine("Fade");
		return StartCoroutine("Fade", new FadeInfo(targetStrength, duration) );
	}
	
	IEnumerator Fade(FadeInfo info)
	{
		var timer = new Timer(info.duration, true);
		
		float start = effectStrength;
		while (timer)
		{
			effectStrength = Mathf.Lerp(start, info.targetValue, timer.progress);
			yield return null;
		}
		effectStrength = info.targetValue;
	}
}
