/*
 * Enrolls a transform with the tagged PlayableAreaManager and lets the manager move or turn it,
 * keeping its height when it is moved. connectedTransform can point at another object to manage,
 * and it falls back to this one.
 */
using UnityEngine;

public class PlayableAreaMember : MonoBehaviour, IPlayableAreaMember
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

	public Transform connectedTransform;

	public Transform trans
	{
		get
		{
			if (connectedTransform == null)
			{
				connectedTransform = transform;
			}
			return connectedTransform;
		}
	}

	void Start()
	{
		manager.AddMember(this);
	}

	void OnDestroy()
	{
		if (manager != null)
		{
			manager.RemoveMember(this);
		}
	}

	public void SetPosition(Vector3 pos)
	{
		pos.y = trans.position.y;
		trans.position = pos;
	}

	public void SetForward(Vector3 fwd)
	{
		trans.forward = fwd;
	}
}
