/*
 * Moves a CharacterController while correcting it against platforms tagged Moveable and against
 * low roofs, and keeps the character on a fixed z plane. Start gives each tagged platform a
 * velocity tracker. Move probes right, left and backward, sums the pushes from the platforms it
 * finds, adds a roof push when airborne, then drops the part of the requested step that runs
 * against that push before moving. LateUpdate snaps z back to its start value each frame, and
 * cutscene events switch the component off and on again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformChecker : MonoBehaviour
{	
	private Transform trans;

	private Dictionary<Transform, VelocityTracker> allDiscoveredPlatforms = new Dictionary<Transform, VelocityTracker>();
	
	private CharacterController ctrl;

	public LayerMask layerMask;

	private Vector3 offset;
	
	private float z;
	
	private Dictionary<Transform, VelocityTracker> parentsLeft = new Dictionary<Transform, VelocityTracker>();
	private Dictionary<Transform, VelocityTracker> parentsRight = new Dictionary<Transform, VelocityTracker>();
	
	public bool ignoreSides;
	
	private CharacterSquashedChecker squash;
	private CharacterMovementRMC rmc;

	void Start()
	{
		trans = transform;
		z = trans.position.z;
		ctrl = GetComponent<CharacterController>();

		// Every collider the probes can hit on layerMask must be one of these tagged transforms,
		// since CheckCollision indexes this dictionary directly.
		List<Transform> discovered = Hierarchy.GetComponentsWithTag<Transform>("Moveable");
		foreach (Transform t in discovered)
		{
			allDiscoveredPlatforms.Add(t, new VelocityTracker(t));		
		}


		squash = GetComponent<CharacterSquashedChecker>();
		
		rmc = GetComponent<CharacterMovementRMC>();

		GameEvents.gameStateEvent.Subscribe(OnGameEvent);

	}

	void OnDestroy()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}

	private void OnGameEvent(GameEventType eventType)
	{
		if (eventType == GameEventType.StartCutScene) enabled = false;
		else if (eventType == GameEventType.EndCutScene) enabled = true;
	}

	private Vector3 GetNormal(RaycastHit hit, Vector3 dir)
	{
		RaycastHit normalHit;
		
		if (Physics.Linecast(hit.point - dir * 0.1f, hit.point + dir * 0.1f, out normalHit, layerMask))
		{
			return normalHit.normal;
		}

		return hit.normal;
	}

	private float BoundX(BoxCollider b, Vector3 dir, float x, float r)
	{
		// Returns the x at which the character's radius just touches the box's near face. Moving
		// right with box center 5, extent 1 and radius 0.5 gives 3.5, and a zero dir.x keeps x as
		// passed.
		if (dir.x > 0)	x = b.bounds.center.x - (b.bounds.extents.x + r);
		else if (dir.x < 0)	x = b.bounds.center.x + (b.bounds.extents.x + r);
		return x;
	}
	
	private float BoundZ(BoxCollider b, Vector3 dir, float z, float r)
	{
		if (dir.z > 0)	z = b.bounds.center.z - (b.bounds.extents.z + r);
		else if (dir.z < 0)	z = b.bounds.center.z + (b.bounds.extents.z + r);
		return z;
	}
	
	/// <summary>
	/// Keeps every hit from a, then appends the hits from b whose collider does not appear in a.
	/// </summary>
	List<RaycastHit> Merge(RaycastHit[] a, RaycastHit[] b)
	{
		List<RaycastHit> merged = new List<RaycastHit>(a.Length);
		merged.AddRange(a);
		foreach (RaycastHit aHit in b)
		{
			bool unique = true;
			foreach (RaycastHit anotherHit in a)
			{
				if (anotherHit.collider == aHit.collider)
				{
					unique = false;
				}
			}
			if (unique)
			{
				merged.Add(aHit);
			}
		}
		return merged;
	}
	
	Vector3 CheckCollision(Vector3 dir, Dictionary<Transform, VelocityTracker> parents, float d)
	{
		parents.Clear();
		dir = dir.normalized;
		
		Vector3 correction = Vector3.zero;

		Vector3 probeStart = trans.position + (ctrl.radius + d) * dir;

		float height = Mathf.Lerp(ctrl.height, squash.crouchedCapsuleHeight, rmc.crouchAmount);

		// One ray goes up from a point just outside the capsule in dir, as tall as the capsule
		// height blended toward the crouched height by crouchAmount. A second ray goes sideways at
		// 15 percent of the height. Together they catch platforms beside the character.
		RaycastHit[] verticalHits = Physics.RaycastAll(probeStart, Vector3.up, height, layerMask.value);
		
		RaycastHit[] sideHits = Physics.RaycastAll(trans.position + Vector3.up * ctrl.height * 0.15f, dir, ctrl.radius + d, layerMask.value);

		var hits = Merge(verticalHits, sideHits);

		foreach (RaycastHit hit in hits)
		{
			Transform platform = hit.collider.transform;
			if (parents.ContainsKey(platform) == false)
			{
				parents.Add(platform, allDiscoveredPlatforms[platform]);
			}
			
			Vector3 pos = trans.position;
			Vector3 corrected = pos;
			
			// Along z, only platforms with positive z velocity push back, and they also ragdoll
			// the character. Along x, the hit normal must lie within 60 degrees of the probe line.
			// Both branches cast the collider to BoxCollider.
			if (Mathf.Abs(dir.z) > 0)
			{
				if (allDiscoveredPlatforms[platform].velocity.z > 0)
				{
					corrected.z = BoundZ((BoxCollider)hit.collider, dir, corrected.z, ctrl.radius);
					correction.z += corrected.z - pos.z;
					gameObject.SendMessage("Ragdollify");
				}
			}
			else if (Mathf.Abs(Vector3.Dot(dir.normalized, hit.normal)) > 0.5f)
			{
				corrected.x = BoundX((BoxCollider)hit.collider, dir, corrected.x, ctrl.radius);
				correction.x += corrected.x - pos.x;
			}
		}


		return correction;
	}

	Vector3 CheckRoof()
	{
		RaycastHit hit;
		if (Physics.Raycast(trans.position, Vector3.up, out hit, ctrl.height, layerMask))
		{
			// Pushes down by how far the ceiling cuts into the capsule: height 2 with a ceiling
			// 1.5 above gives a 0.5 downward move.
			return -Vector3.up * (ctrl.height - (hit.point.y - trans.position.y));
		}
		else
		{
			return Vector3.zero;
		}
	}

	public void Move(Vector3 displacement)
	{
		Vector3 cor = Vector3.zero;
		if (ignoreSides == false)
		{
			cor += CheckCollision(Vector3.right, parentsRight, 0);
			cor += CheckCollision(Vector3.left, parentsLeft, 0);
			cor += CheckCollision(-Vector3.forward, parentsLeft, 0);
		}
	
		if (ctrl.isGrounded == false)
		{
			cor += CheckRoof();
		}
		
		// With cor pushing left by 1 and a step of 2 to the right, the rightward part is dropped
		// and only the push moves the character. Parts along or across the push stay, and a zero
		// cor leaves the step untouched.
		Vector3 proj = Vector3.Project(displacement, cor);
		if (Vector3.Dot(proj, cor) < 0)	displacement -= proj;

		ctrl.Move(displacement + cor);
	}

	/// <summary>
	/// Runs after the frame's movement, so the character ends every frame on the z plane recorded
	/// at Start.
	/// </summary>
	void LateUpdate()
	{
		Vector3 p = trans.position;
		p.z = z;
		trans.position = p;
	}
}
