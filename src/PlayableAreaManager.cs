/*
 * Keeps registered members inside the playable areas and out of the non-playable ones, working
 * once per frame in a coroutine started in Awake. Areas and members register themselves, and each
 * member is mapped to the playable area it was last in. Each frame, a member that has left its
 * area is given another area that contains it or pushed back into the nearest one. Then every
 * non-playable area containing it turns it away. Gizmos for all areas can be drawn from here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayableAreaManager : MonoBehaviour
{
	public bool lockGizmos;

	private List<PlayableArea> playableAreas = new List<PlayableArea>();
	private List<NonPlayableArea> nonPlayableAreas = new List<NonPlayableArea>();
	private List<IPlayableAreaMember> members = new List<IPlayableAreaMember>();

	private Dictionary<IPlayableAreaMember, PlayableArea> memberLocations = new Dictionary<IPlayableAreaMember, PlayableArea>();

	void Awake()
	{
		StartCoroutine(Manage());
	}


	IEnumerator Manage()
	{
		while (true)
		{
			foreach (IPlayableAreaMember m in members)
			{
				// Every member must have been added through AddMember, so this lookup has an
				// entry.
				PlayableArea pa = memberLocations[m];

				// doesn't belong to the current playable area
				if(!pa.Contains(m.trans.position))
				{
					PlayableArea newPa = GetContainingPlayableArea(m);
					if(newPa == null)
					{
						// When no area holds the member, it is pushed to the nearest area's edge,
						// but pa keeps the old area for the steps below.
						GetClosestPlayableArea(m).Relocate(m);
					}
					else
					{
						pa = newPa;
					}
				}

				foreach (NonPlayableArea na in nonPlayableAreas)
				{
					if (na.Contains(m.trans.position))
					{
						na.Relocate(m, pa);
					}
				}

				memberLocations[m] = pa;
			}
			yield return null;
		}
	}

	public bool AddMember(IPlayableAreaMember member)
	{
		// The location map is filled only when the member was added, which keeps it in step with
		// the list.
		bool added = members.AddUnique(member);
		if(added)
		{
			PlayableArea pa = GetBestPlayableArea(member);
			memberLocations.Add(member, pa);
		}
		return added;
	}
	
	public bool RemoveMember(IPlayableAreaMember member)
	{
		memberLocations.Remove(member);
		return members.Remove(member);
	}

	public bool AddPlayableArea(PlayableArea area)
	{
		return playableAreas.AddUnique(area);
	}
	
	public bool RemovePlayableArea(PlayableArea area)
	{
		bool removed = playableAreas.Remove(area);

		if (removed)
		{
			foreach (PlayableAreaMember member in members)
			{
				if (memberLocations[member] == area)
				{
					// Members that were in the removed area are remapped, which may give another
					// area or null when none remain.
					memberLocations[member] = GetBestPlayableArea(member);
				}
			}
		}

		return removed;
	}


	public bool AddNonPlayableArea(NonPlayableArea area)
	{
		return nonPlayableAreas.AddUnique(area);
	}
	
	public bool RemoveNonPlayableArea(NonPlayableArea area)
	{
		return nonPlayableAreas.Remove(area);
	}

	private PlayableArea GetContainingPlayableArea(IPlayableAreaMember member)
	{
		foreach (PlayableArea area in playableAreas)
		{

			if (area.Contains(member.trans.position))
			{
				return area;
			}
		}
		
		return null;
	}

	private PlayableArea GetClosestPlayableArea(IPlayableAreaMember member)
	{
		PlayableArea pa = null;
		
		float minDist = float.PositiveInfinity;
		
		foreach (PlayableArea area in playableAreas)
		{
			// This measures distance to the area's outer edge, not its center. From 15 away, an
			// area with outer radius 12 scores 3 and beats an area 10 away with radius 5, which
			// scores 5.
			float dist = (area.trans.position - member.trans.position).magnitude - area.unsafeRadius;
			
			if (dist < minDist)
			{
				minDist = dist;
				pa = area;
			}
		}
		
		
		return pa;	
	}

	private PlayableArea GetBestPlayableArea(IPlayableAreaMember member)
	{
		PlayableArea pa = GetContainingPlayableArea(member);

		if (pa == null)
		{
			pa = GetClosestPlayableArea(member);
		}

		return pa;
	}

	private NonPlayableArea GetNonPlayableArea(IPlayableAreaMember member)
	{
		foreach (NonPlayableArea area in nonPlayableAreas)
		{
			if (area.ContainsUnsafe(member.trans.position))
			{
				return area;
			}
		}

		foreach (NonPlayableArea area in nonPlayableAreas)
		{
			if (area.Contains(member.trans.position))
			{
				return area;
			}
		}
		
		return null;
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
		foreach (PlayableArea area in playableAreas)
		{
			area.DrawGizmos();
		}

		foreach (NonPlayableArea area in nonPlayableAreas)
		{
			area.DrawGizmos();
		}
	}

}
