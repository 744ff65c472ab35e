/*
 * Makes Player-layer colliders that enter this trigger children of this transform, so they are
 * carried along with it, and releases them on exit. The insiders list is kept even while
 * deactivated, so reactivation re-parents everything still inside. OnDestroy deactivates to
 * release them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovingPlatformParenting : MonoBehaviour
{
	private bool					activated;
	private List<Collider>			insiders				= new List<Collider>();
	
	private void Start()
	{
		OnActivate();
	}
	
	protected void OnActivate()
	{
		activated = true;
		foreach(Collider c in insiders)
		{
			Enter(c);
		}
	}
	
	protected void OnDeactivate()
	{
		activated = false;
		foreach(Collider c in insiders)
		{
			Exit(c);
		}
	}
	
	private void Enter(Collider other)
	{
		other.transform.parent = transform;
	}

	private void Exit(Collider other)
	{
		// Destroyed colliders are skipped, and an object re-parented elsewhere since it entered
		// keeps its new parent.
		if (other && other.transform && other.transform.parent == transform)	// Don't mess with your children!
			other.transform.parent = null;
	}
	
	private void OnDestroy()
	{
		OnDeactivate();
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			insiders.Add(other);
			if (activated)
				Enter(other);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			insiders.Remove(other);
			if (activated)
				Exit(other);
		}
	}
}
