using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fixed member of the flock (an obstacle): active navigators keep out of its range.
/// </summary>
public class SimpleFlockMember : MonoBehaviour, IFlockMember
{
	public static List<SimpleFlockMember> members = new List<SimpleFlockMember>();

	public bool isActive = true;
	public float flockingInfluenceRange = 1f;

	public bool removeFromFlock { set { isActive = !value; } }

	void OnEnable()
	{
		members.Add(this);
	}

	void OnDisable()
	{
		members.Remove(this);
	}
}
