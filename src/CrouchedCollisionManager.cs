/*
 * Lets the character controller pass through tagged "Moveable" boxes while crouching, unless a
 * box's bottom sits below the crouched head height. Each frame it mirrors the crouch state from
 * the movement component, then switches physics collision on or off per box.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrouchedCollisionManager : MonoBehaviour
{
	Transform trans;
	CharacterController ctrl;
	CharacterMovementRMC rmc;
	CharacterSquashedChecker squasher;
	PlatformChecker platformChecker;

	bool isCrouching;
	List<BoxCollider> crouchColliders = new List<BoxCollider>();
	List<BoxCollider> removeSet = new List<BoxCollider>();
	
	void Awake()
	{
		crouchColliders.AddRange(Hierarchy.GetComponentsWithTag<BoxCollider>("Moveable"));
		trans = transform;
		ctrl = GetComponent<CharacterController>();
		rmc  = GetComponent<CharacterMovementRMC>();
		squasher = GetComponent<CharacterSquashedChecker>();
		platformChecker = GetComponent<PlatformChecker>();
	}
	
	bool IsBelow(BoxCollider b)
	{
		// Crouched head height: feet at y 2 with a crouched height of 1 give 3, so a box whose
		// bottom is at 2.5 counts as below.
		float crouchedTop = trans.position.y + squasher.crouchedCapsuleHeight;
		
		return b.bounds.center.y - b.bounds.extents.y < crouchedTop;
	}
	
	void CheckCrouching()
	{
		if (rmc.isCrouching != isCrouching)
		{
			isCrouching = rmc.isCrouching;
			// Sides are ignored while crouching only when a forced crouch is active; otherwise
			// they stay checked.
			if (!Mathf.Approximately(squasher.forcedCrouchAmount, 0))
			{
				platformChecker.ignoreSides = isCrouching;
			}
			else
			{
				platformChecker.ignoreSides = false;
			}
		}
	}
	
	void Update()
	{
		removeSet.Clear();
		
		CheckCrouching();
		
		foreach	(BoxCollider b in crouchColliders)
		{
			if (!b)
			{
				// Destroyed colliders compare as false; they are removed after the loop, since
				// changing the list inside foreach would throw.
				removeSet.Add(b);
				continue;
			}
			
			if (!b.enabled)
				continue;
			
			if (IsBelow(b))
			{
				Physics.IgnoreCollision(ctrl, b, false);
			}
			else
			{
				Physics.IgnoreCollision(ctrl, b, isCrouching);
			}
		}
		
		foreach (BoxCollider b in removeSet)
		{
			crouchColliders.Remove(b);
		}
	}
	
	void OnDrawGizmos()
	{
		foreach(BoxCollider b in crouchColliders)
		{
			if (!b)
			{
				removeSet.Add(b);
				continue;
			}
			
			if (IsBelow(b))
			{
				// Green marks boxes that still collide when crouched, red marks those that
				// crouching passes through.
				Gizmos.color = Color.green;
			}
			else
			{
				Gizmos.color = Color.red;
			}
			
			Gizmos.matrix = b.transform.localToWorldMatrix;
			Gizmos.DrawCube(b.center, b.size);
		}
		
		foreach (BoxCollider b in removeSet)
		{
			crouchColliders.Remove(b);
		}
	}
}
