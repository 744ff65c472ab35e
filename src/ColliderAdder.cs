/*
 * Base that adds one collider on request, built by the subclass, then sets its trigger flag and
 * physics material.
 */
using UnityEngine;

public abstract class ColliderAdder : MonoBehaviour
{
	public	bool			isTrigger;
	public	PhysicMaterial	material;
	
	public Collider currentCollider { get; private set; }
	
	public void AddCollider ()
	{
		// Repeated calls keep the existing collider.
		if(currentCollider == null) {
			currentCollider				= CreateCollider();
			currentCollider.isTrigger	= isTrigger;
			currentCollider.material	= material;
		}
	}
	
	public void RemoveCollider ()
	{
		// Clearing the reference lets the next AddCollider build a new one.
		Destroy(currentCollider);
		currentCollider = null;
	}
	
	protected abstract Collider CreateCollider ();
}
