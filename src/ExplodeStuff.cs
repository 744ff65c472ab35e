/*
 * On Start, pushes each child rigidbody away from the average of all child renderer centres and
 * adds a random torque. After inertAfterSeconds it strips rigidbodies and colliders, except on the
 * listed objects, fades every renderer, and destroys the object half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExplodeStuff : MonoBehaviour
{
	public	List<GameObject>	keepCollidersOf;
	public	List<GameObject>	keepRigidBodiesOf;
	
	Rigidbody[]		bodies;
	Collider[]		colliders;
	Renderer[]		renderers;
	
	public float        power		    = 200.0f;
	
	public float		inertAfterSeconds	= 3f;
	
	void Start ()
	{
		Vector3 centerPos	= Vector3.zero;
		
		
		renderers   = GetComponentsInChildren<Renderer> ();
		bodies		= GetComponentsInChildren<Rigidbody>();
		colliders	= GetComponentsInChildren<Collider>();
		
		foreach ( Renderer each in renderers ) {
			centerPos += each.bounds.center;
		}
		
		centerPos /= renderers.Length;
		
		foreach ( Rigidbody r in bodies ) {
			// The body's own renderer centre sets the direction: a piece at (1,0,0) with the
			// average at the origin is pushed along +x with force 200.
			r.AddForce( (r.renderer.bounds.center - centerPos).normalized * power );
			r.AddTorque( new Vector3( Random.value, Random.value, Random.value ) );
		}
		
		StartCoroutine ("MakeInert");
	}
	
	IEnumerator MakeInert()
	{
		yield return new WaitForSeconds (inertAfterSeconds);
		
		foreach ( Rigidbody r in bodies ) {
			if ( !keepRigidBodiesOf.Contains( r.gameObject ) )
				Destroy (r);
		}
		
		foreach ( Collider c in colliders ) {
			if ( !keepCollidersOf.Contains(c.gameObject) )
				Destroy (c);
		}
		
		foreach ( Renderer ren in renderers ) {
			FadeOutObject.DoFade( ren, 0.5f );
		}
		
		yield return new WaitForSeconds (0.5f);
		
		Destroy (gameObject);
	}
}
