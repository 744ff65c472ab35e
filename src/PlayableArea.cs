/*
 * Marks a circular area on the XZ plane that members are kept inside, registered with the tagged
 * PlayableAreaManager. Inside safeRadius a member moves freely. In the margin band out to
 * unsafeRadius its facing is bent back inward, and past that edge it is placed back on it. The
 * manager calls Relocate when no area contains the member.
 */
using UnityEngine;

public class PlayableArea : MonoBehaviour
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
	public float safeRadius = 10f;

	public float _margin = 2;

	public float margin
	{
		get
		{
			return Mathf.Max(_margin, 0);
		}
	}

	public float unsafeRadius
	{
		get
		{
			return safeRadius + margin;
		}
	}


	void Awake()
	{
		manager.AddPlayableArea(this);
	}
	
	void OnDestroy()
	{
		if(manager != null)
		{
			manager.RemovePlayableArea(this);
		}
	}

	public bool Contains(Vector3 pos)
	{
		return Math.FlattenY(pos - trans.position).sqrMagnitude <= safeRadius * safeRadius;
	}
	
	public void Relocate(IPlayableAreaMember member)
	{
		Transform target = member.trans;
		
		Vector3 diff = Math.FlattenY(target.position - trans.position);
		
		
		float mag = diff.magnitude;
		
		float forcefieldRadius = safeRadius + margin;
		
		
		Vector3 dir = diff / mag;
		
		// Effectiveness rises from 0 at safeRadius to 1 at the outer edge. With radius 10 and
		// margin 2, a member 11 away must face at least 45 degrees from the outward direction.
		float currentEffectiveness = Mathf.Clamp01((mag - safeRadius) / margin);
		float angleRange = Mathf.Lerp(0, 90, currentEffectiveness);
		
		float currentAngle = Mathf.Acos(Vector3.Dot(target.forward, dir)) * Mathf.Rad2Deg;
		
		
		// The white ray shows the current facing and the red ray shows the limit direction.
		Debug.DrawRay(target.position, target.forward * 30, Color.white);
		Debug.DrawRay(target.position, Quaternion.AngleAxis(angleRange, Vector3.Cross(dir, target.forward)) * dir * 30, Color.red);
		
		
		if (currentAngle < angleRange)
		{
			
			Vector3 axis = Vector3.Cross(dir, target.forward);
			
			member.SetForward(Quaternion.AngleAxis(angleRange, axis) * dir);
		}
		
		if (mag > forcefieldRadius)
		{
			member.SetPosition(trans.position + dir * forcefieldRadius);
		}
		
		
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
		Gizmos.color = Color.yellow;
		GizmosUtils.DrawCircleXZ(trans.position, safeRadius);

		Gizmos.color = Color.red;
		GizmosUtils.DrawCircleXZ(trans.position, unsafeRadius);
	}
}
