/*
 * Destroys the trail's object once its WeaponTrailRenderer has no meshes left, after first waiting
 * for one to appear if waitForActiveTrail is set, and after maxLife seconds at most.
 */
using UnityEngine;
using System.Collections;

public class TrailRemover : MonoBehaviour
{
    public WeaponTrailRenderer trail;
    public bool debug;
    
    public bool waitForActiveTrail = true;
    
    public float maxLife = 6f;
    
    
	void Start ()
	{
		StartCoroutine (Run ());
	}
	
	IEnumerator Run ()
	{
	    if (waitForActiveTrail)
	       while (trail.empty)
	           yield return null;
	           
		Timer t = new Timer (maxLife);
		while (t && !trail.empty)
		{
		    yield return null;
		}
		
		Destroy (trail.gameObject);
	}
}
