/*
 * Holds the state of one camera layer: the script it shows, an incoming script during a crossfade,
 * the fraction between the two and the layer's weight in the camera blend. CrossFade runs on the
 * owning MonoBehaviour's coroutines and takes one of three paths: fade the weight in, fade it out,
 * or blend between scripts. HardCut jumps straight to the end state through ForceTo. A count of
 * cuts lets running fades notice a cut and stop.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraLayer {
	private CameraScript					current;
	private CameraScript					crossFadeScript;
	/// <summary>
	/// Read by CameraControl as this layer's share of the blend; the code here only sets it to
	/// values from 0 to 1.
	/// </summary>
	public float					weight;
	public int						layerNumber;
	/// <summary>
	/// Zero means no blend is in progress, and GetPositionAndLookVector then reads current alone.
	/// </summary>
	private float					crossfadeFrac;
	
	private MonoBehaviour			coroutineRunner;
	
	/// <summary>
	/// Set while a script-to-script crossfade runs; later CrossFade calls wait on it.
	/// </summary>
	public bool						fading;
	
	// Counts hard cuts, so a fade still running when one comes ends without undoing it.
	private int						cuts;
	
	public CameraLayer (MonoBehaviour runner, int number) {
		coroutineRunner = runner;
		layerNumber = number;
	}
	
	public Coroutine CrossFade(CameraScript r, float duration, EasingType t, bool useTimeScale) {
		return coroutineRunner.StartCoroutine(CrossFadeImpl(r, duration,t,useTimeScale));
	}
	
	/// <summary>
	/// The incoming script starts moving before any wait, so it is already live when the blend
	/// reaches it.
	/// </summary>
	IEnumerator CrossFadeImpl (CameraScript r, float duration, EasingType t, bool useTimeScale) {
		if(r)
			r.StartMoving();
		while(fading)
			yield return null;
		
		// When an empty layer gains a script, that script becomes current at once and the weight
		// fades to 1.
		if(current == null && r != null) {
			current = r;
			yield return coroutineRunner.StartCoroutine(FadeLayer(1f, duration, useTimeScale));
		} else if (current != null && r == null) {
			yield return coroutineRunner.StartCoroutine(FadeLayer(0f, duration, useTimeScale));
		} else {
			yield return coroutineRunner.StartCoroutine(CrossFadeScript(r, duration, t, useTimeScale));
		}
	}
	
	public Coroutine HardCut(CameraScript c)
	{
		if (c)
			c.StartMoving();
		ForceTo(c);
		// Incrementing after ForceTo makes any running fade stop at its next frame.
		cuts++;
		
		return null;
	}
	
	void ForceTo (CameraScript c) {
		// A cut to the current script keeps it moving.
		if(current && current != c) {
			current.StopMoving();
		}
		
		if(crossFadeScript) {
			crossFadeScript.StopMoving();
		}
		
		current = c;
		crossfadeFrac = 0f;
		crossFadeScript = null;
		fading = false;
		// A null script leaves the layer with no weight, so it adds nothing to the blend.
		weight = c == null ? 0f : 1f;
	}
	
	IEnumerator CrossFadeScript (CameraScript c, float duration, EasingType easingType, bool useTimeScale) {
		fading = true;
		crossFadeScript = c;
		// Snapshot of the cut count; a later HardCut changes cuts and ends this loop without the
		// final ForceTo.
		int cut = cuts;
		
		Timer timer = new Timer(duration, useTimeScale);
		
		while(timer) {
			float easedValue = timer.progress;
			
			// Easing types not listed keep the linear progress set above.
			switch(easingType) {
			case EasingType.none 		: easedValue = timer.progress; break;
			case EasingType.easeIn		: easedValue = EasingFunction.easeIn.Ease(timer.progress); break;
			case EasingType.easeOut		: easedValue = EasingFunction.easeOut.Ease(timer.progress); break;
			case EasingType.easeInOut	: easedValue = EasingFunction.easeInOut.Ease(timer.progress); break;
			case EasingType.easeInOutMild:	easedValue = EasingFunction.easeInOutMild.Ease(timer.progress); break;
			}
			
			crossfadeFrac = easedValue;
			yield return null;
			if(cut != cuts)
				yield break;
		}
		
		crossFadeScript = null;
		// Finishing makes c current, stops the old script and zeroes crossfadeFrac.
		ForceTo(c);
	}
	
	IEnumerator FadeLayer (float w, float duration, bool useTimeScale) {
		float from = weight;
		float to = w;
		int cut = cuts;
		Timer t = new Timer(duration, useTimeScale);
		while(t) {
			weight = Mathf.Lerp(from, to, t.progress);
			yield return null;
			if(cut != cuts)
				yield break;
		}
		
		weight = w;
		// Fading out to 0 also stops and clears the scripts.
		if(weight == 0f) {
			ForceTo(null);
		}
	}
	
	public void GetPositionAndLookVector (ref Vector3 pos, ref Vector3 fwd, ref Vector3 up, ref float fov) {
		if(crossfadeFrac == 0f) {
			//not crossfading, simply return aligned to current
			if(current) {
				current.GetPositionAndLookVector(ref pos, ref fwd, ref up);
				current.GetFieldOfView(ref fov);
			}
		} else {
			// Both sides start from the incoming pose, so a missing script blends from or to that
			// pose.
			Vector3 destPos	= pos;
			Vector3 destFwd	= fwd;
			Vector3 destUp	= up;
			float	destFov	= fov;
			
			if(current) {
				current.GetPositionAndLookVector(ref pos, ref fwd, ref up);
				current.GetFieldOfView(ref fov);
			}
		
			if(crossFadeScript) {
				crossFadeScript.GetPositionAndLookVector(ref destPos, ref destFwd, ref destUp);
				crossFadeScript.GetFieldOfView(ref destFov);
			}
		
			pos	= Vector3.Lerp(pos, destPos, crossfadeFrac);
			// Slerp turns one direction into the other instead of cutting across, so unit
			// directions stay unit length.
			fwd	= Vector3.Slerp(fwd, destFwd, crossfadeFrac);
			up	= Vector3.Slerp(up, destUp, crossfadeFrac);
			fov = Mathf.Lerp(fov, destFov, crossfadeFrac);
		}
	}
}
