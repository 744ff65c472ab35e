/*
 * Switches a legacy particle emitter on at once and off after shutDownTime, with OnStart and
 * OnStop hooks for subclasses.
 */
using UnityEngine;
using System.Collections;

public class WaitAndStopEmit : MonoBehaviour
{
	public bool autoStop;
	public float shutDownTime = 0.5f;
	
	ParticleEmitter _emi;
	
	ParticleEmitter emi
	{
		get { 
			if(_emi == null) _emi = particleEmitter;
			return _emi;
		}
	}
	
	void Start()
	{
		if(autoStop) ShutDown();
	}
	
	public void StartUp()
	{
		// Cancels a pending shutdown so that an earlier ShutDown does not cut off a restart.
		StopCoroutine("WaitAndStop");
		emi.emit = true;
		OnStart();
	}
	
	public void ShutDown()
	{
		// Restarting the wait means repeated calls push the stop to shutDownTime after the latest
		// call.
		StopCoroutine("WaitAndStop");
		StartCoroutine("WaitAndStop");
	}
	
	IEnumerator WaitAndStop()
	{
		Timer t = new Timer(shutDownTime);
		while(t)
		{
			yield return null;
		}
		emi.emit = false;
		OnStop();
	}
	
	protected virtual void OnStart() {}
	protected virtual void OnStop() {}
}
