/*
 * When damage of the triggeredBy type arrives, each listed emitter starts. Unless autoShutDownTime
 * is -1 or less, all emitters are shut down after that many seconds. Each fresh matching hit
 * restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CharacterOnFire : MonoBehaviour {
	public CharacterEvents characterEvents;
	public List<WaitAndStopEmit> emitterStoppers;
	public DamageType triggeredBy = DamageType.environmental;
	public float autoShutDownTime = 3;
	
	
	void Start() {
		characterEvents.damageEvent.Subscribe(OnDamaged);
	}
	
	public void OnDamaged(DamageInfo damageInfo) {
		if(damageInfo.damageType == triggeredBy) {
			StartEmitters();
		}
	}
	
	void StartEmitters() {
		// Stopping the old countdown first means the latest hit sets the shutdown time.
		StopCoroutine("WaitAndStop");
		foreach(WaitAndStopEmit w in emitterStoppers) {
			w.StartUp();
		}
		// A value of -1 or less keeps the emitters running with no timed shutdown. The default 3
		// shuts them down three seconds after the last hit.
		if(autoShutDownTime > -1) {
			StartCoroutine("WaitAndStop");
		}
	}
	
	IEnumerator WaitAndStop() {
		Timer timer = new Timer(autoShutDownTime);
		while(timer) {
			yield return null;
		}
		StopEmitters();
	}
	
	void StopEmitters() {
		foreach(WaitAndStopEmit w in emitterStoppers) {
			w.ShutDown();
		}
	}
	
	void Update() {
	
	}
}
