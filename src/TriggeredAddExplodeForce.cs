/*
 * Blows apart every Rigidbody under this object with an explosion of radius 10 centered on
 * explodePos. After inertAfterSeconds, it destroys those Rigidbody components so the pieces stop
 * simulating physics.
 */
using UnityEngine;
using System.Collections;

public class TriggeredAddExplodeForce : TriggeredEvent {

	public Transform explodePos;
	
	public float explodeForce = 75;
	public float inertAfterSeconds = 1.0f;
	
	private Rigidbody[] bodies;

    public override void Trigger() {  
		bodies = GetComponentsInChildren<Rigidbody>();
		foreach ( Rigidbody body in bodies) {
			body.AddExplosionForce(explodeForce, explodePos.position, 10);
			StartCoroutine("MakeInert");
		}
    }
	
	System.Collections.IEnumerator MakeInert() {
		yield return new WaitForSeconds(inertAfterSeconds);
		foreach(Rigidbody r in bodies) {
			Destroy(r);
		}
	}
}
