/*
 * Emitters start off. StartEmit turns them on and restarts a shutoff timer, so repeated calls keep
 * them emitting until extinguishAfterSeconds pass with no new call.
 */
using UnityEngine;
using System.Collections;

public class FireGroundImpact : MonoBehaviour
{
	public ParticleEmitter[]	emitters;
	
	public Light        light;
	
	public float        extinguishAfterSeconds = 0.2f;
	
	// Use this for initialization
	void Start ()
	{
		SetEmitters(false);
	}
	
	void SetEmitters (bool enable) {
		foreach ( ParticleEmitter emitter in emitters )
			emitter.emit = enable;
	}
	
	public void StartEmit()
	{
		// Stopping by name works because the coroutine is also started by name.
		StopCoroutine("WaitAndStop");
		
		StartCoroutine("WaitAndStop");
		
		SetEmitters(true);
	}
	
	public void StopEmit()
	{
		SetEmitters(false);
	}
	
	IEnumerator WaitAndStop ()
	{
		for ( Timer timer = new Timer(extinguishAfterSeconds); timer; ) {
			yield return null;
		}
		
		StopEmit();
	}
}
