/*
 * Marks a circular no-go zone on the XZ plane that registers with the tagged PlayableAreaManager.
 * The red unsafeRadius circle is a hard wall. In the band out to the blue safeRadius circle, a
 * member's facing is bent away from the center. The manager calls Relocate for members inside the
 * outer circle.
 */
using UnityEngine;

public class NonPlayableArea : MonoBehaviour
{
	private PlayableAreaManager _manager;
	private PlayableAreaManager manager
	{
		get
		{
			if (_manager == null)
			{
				_manager = Hierarchy.GetComponentWithTag<PlayableAreaManager>("PlayableArea");
			}
			return _manager;
		}
	}
	
	private Transform _trans;
	public Transform trans
	{
		get
		{
			if (_trans == null)
			{
				_trans = transform;
			}
			return _trans;
		}
	}

	public bool lockGizmos;

	public float unsafeRadius = 10f;

	public float _margin = 2;

	public float margin
	{
		get
		{
			return Mathf.Max(_margin, 0);
		}
	}

	public float safeRadius
	{
		get
		{
			return unsafeRadius + margin;
		}
	}


	void Awake()
	{
		manager.AddNonPlayableArea(this);
	}
	
	void OnDestroy()
	{
		if(manager != null)
		{
			manager.RemoveNonPlayableArea(this);
		}
	}
	
	public void Relocate(IPlayableAreaMember member, PlayableArea pa)
	{
		float centerSqrMag = (pa.trans.position - trans.position).sqrMagnitude;


		/**
		 * danger zones
		 */
		float dMin = unsafeRadius - pa.unsafeRadius;
		float dMinSqr = dMin * dMin;

		float dMax = pa.unsafeRadius + unsafeRadius;
		float dMaxSqr = dMax * dMax;


		// Leave the member alone when it is outside the playable area's safe circle, this zone's
		// center lies within that area's outer circle, and the gap between the centers falls
		// between the difference and the sum of their radii.
		bool paIsClosest = centerSqrMag <= pa.unsafeRadius * pa.unsafeRadius;
		bool inForbiddenZone = centerSqrMag <= dMaxSqr && centerSqrMag >= dMinSqr;

		Transform target = member.trans; 

		Vector3 diff = Math.FlattenY(target.position - trans.position);
		
		
		float mag = diff.magnitude;
		
		// This equals unsafeRadius, since safeRadius only adds the margin back.
		float forcefieldRadius = safeRadius - margin;
		
		
		Vector3 dir = diff / mag;
		
		float currentAngle = Mathf.Acos(Vector3.Dot(target.forward, dir)) * Mathf.Rad2Deg;
		
		// Effectiveness is 0 at the outer circle and 1 at the inner one. With radius 10 and margin
		// 2, a member 11 away gets 0.5 and may face at most 135 degrees from the outward
		// direction.
		float currentEffectiveness = Mathf.Clamp01((safeRadius - mag) / margin);
		float angleRange = Mathf.Lerp(180, 90, currentEffectiveness);
		
		if ((paIsClosest && inForbiddenZone) && !pa.Contains(member.trans.position))
		{
			return;
		}


		if (currentAngle > angleRange)
		{
			
			Vector3 axis = Vector3.Cross(dir, target.forward);
			
			member.SetForward(Quaternion.AngleAxis(angleRange, axis) * dir);
		}
		
		if (mag < forcefieldRadius)
		{
			member.SetPosition(trans.position + dir * forcefieldRadius);
		}
		
		
	}

	public bool Contains(Vector3 position)
	{
		return (Math.FlattenY(position - trans.position)).sqrMagnitude <= safeRadius * safeRadius;
	}

	public bool ContainsUnsafe(Vector3 position)
	{
		return (Math.FlattenY(position - trans.position)).sqrMagnitude <= unsafeRadius * unsafeRadius;
	}

	void OnDrawGizmos()
	{
		if (lockGizmos) DrawGizmos();
	}
	
	void OnDrawGizmosSelected()
	{
		if (!lockGizmos) DrawGizmos();
	}
	
	public void DrawGizmos()
	{
		Gizmos.color = Color.blue;
		GizmosUtils.DrawCircleXZ(trans.position, safeRadius);

		Gizmos.color = Color.red;
		GizmosUtils.DrawCircleXZ(trans.position, unsafeRadius);
	}
}
