/*
 * After lifeTime seconds, starts an alpha fade on every child renderer, waits one second, then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class FadeAndDestroy : MonoBehaviour
{
	public	float		lifeTime	= 20.0f;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(WaitFadeAndDestroy());
	}
	
	IEnumerator WaitFadeAndDestroy()
	{
		yield return new WaitForSeconds( lifeTime );
		
		Renderer[] renderers	= GetComponentsInChildren<Renderer>();
		foreach( Renderer renderer in renderers ) {
			FadeOutObject.DoFadeAlpha( renderer, 1 );
		}
		
		yield return new WaitForSeconds( 1 );
		
		Destroy( gameObject );
	}
}
