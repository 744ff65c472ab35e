/*
 * Plays a list of camera shots in order through the CameraControl found under the object tagged
 * CameraSystem, and stays registered with the cutscene manager while it runs. Each shot cuts or
 * crossfades to its script on its layer, then holds for its duration unless a key press skips it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraPanSequence : MonoBehaviour {
	public	bool					autoPlay	= false;
	public	List<CameraShot> 		shots;
	public	bool					canSkip 	= true;

	CutsceneManager _cutsceneManager;
	CutsceneManager cutsceneManager {
		get {
			// Looks the manager up by tag on first use and keeps it.
			return _cutsceneManager = (_cutsceneManager ?? Hierarchy.GetComponentWithTag<CutsceneManager>());
		}
	}
	
				bool 				completed	= false;
	private 	int 				index 		= 0;
	
	private		CameraShot			currentShot;
	
	private		CameraControl		cameraControl;
	
	void Start () {
		cameraControl = GameObject.FindWithTag("CameraSystem").GetComponentInChildren<CameraControl>();
		
		if(autoPlay)
			StartCoroutine("WaitAndPlay");
	}
	
	IEnumerator WaitAndPlay () {
		yield return null;
		Play();
	}
	
	private bool playing;
	
	/// <summary>
	/// A second call while playing does not restart the sequence; it returns a coroutine that ends
	/// when the running sequence does.
	/// </summary>
	public Coroutine Play () {
		if(!playing)
			return StartCoroutine("PlaySequence");
		return StartCoroutine("WaitForFinish");
	}
	
	IEnumerator WaitForFinish() {
		while(playing) {
			yield return null;
		}
	}
	
	public Coroutine WaitUntilReady () {
		return StartCoroutine("WaitForReady");
	}
	
	
	IEnumerator	WaitForReady () {
		while(playing)
			yield return null;
	}
	
	IEnumerator PlaySequence () {
		playing = true;
		
		cutsceneManager.AddCutscene(this);
		
		for(int i = 0; i < shots.Count; i++) {
			CameraShot	currentShot = shots[i];
			
			// The shot timer starts before the cut, so a crossfade's time counts toward the shot:
			// a 5 s shot with a 2 s cut leaves about 3 s of hold.
			Timer		t	= new Timer(currentShot.shotDuration, true);
			
			currentShot.cameraScript.duration = currentShot.shotDuration;
			// Clamped so the cut never outlasts the shot.
			currentShot.cutDuration = Mathf.Clamp (currentShot.cutDuration, 0.0f, currentShot.shotDuration);
			
			if(currentShot.cutType == CameraShot.CutType.crossCut) {
				yield return cameraControl.CrossFade(currentShot.cameraScript, currentShot.cutDuration,
						currentShot.layer, currentShot.easingType, true);
			} else {
				cameraControl.HardCut(currentShot.cameraScript, currentShot.layer);
			}

			
			bool skip = false;
			
			while(t && !skip) {
				// Skipping is only possible while the timer runs; it calls the shot's OnSkip and
				// moves straight on to the next shot.
				skip = canSkip && Input.anyKeyDown;
				yield return null;
			}
			
			if(skip)
				currentShot.OnSkip();
		}
		
		playing = false;
		
		cutsceneManager.RemoveCutscene(this);
	}
}
