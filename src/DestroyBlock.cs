/*
 * Replaces parent with destroyedPref at mover's pose and plays destroySound there. This happens on
 * trigger contact when useTrigger is set, or when Destroy is called directly, but only after the
 * first frame.
 */
using UnityEngine;
using System.Collections;

public class DestroyBlock : MonoBehaviour
{
	public	GameObject	destroyedPref;
	
	public	GameObject	parent;
	
	public	AudioAsset	destroySound;
	
	public	Transform	mover;
	
	public	bool		useTrigger	= true;
	
	bool				ready;
	
	IEnumerator Start() 
	{
		yield return null;
		ready						= true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if ( useTrigger )
			Destroy();
	}
	
	public void	Destroy()
	{
		if ( ready ) {
			AudioPlayer.Blast( destroySound, mover.position );
			Instantiate( destroyedPref, mover.position, mover.rotation );
			// With an argument this resolves to Object.Destroy, not this class's parameterless
			// Destroy.
			Destroy( parent );
		}
	}
}
