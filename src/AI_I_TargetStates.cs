/*
 * Keeps, for each target type, the CharacterStatus found under that target's transform. The map is
 * seeded from the targets component at Awake and updated through its onTargetChanged event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AI_I_TargetStates : AI_Info
{
	public AI_I_Targets				targets;
	
	private Dictionary<TargetType, CharacterStatus> statusObjects = new Dictionary<TargetType, CharacterStatus>();
	
	private void Awake()
	{
		targets.onTargetChanged.Subscribe(Set);
		
		foreach(KeyValuePair<TargetType, Transform> pair in targets)
		{
			Set(pair.Key, pair.Value);
		}
	}
	
	private void OnDestroy()
	{
		if (targets != null)
			targets.onTargetChanged.Unsubscribe(Set);
	}
		
	private void Set(TargetType type, Transform target)
	{
		// Null when the target has no CharacterStatus below it; the entry is stored anyway.
		CharacterStatus targetStatus = target.GetComponentInChildren<CharacterStatus>();
		if (statusObjects.ContainsKey(type))
			statusObjects[type] = targetStatus;
		else
			statusObjects.Add(type, targetStatus);
	}
	
	public CharacterStatus this[TargetType t]
	{
		get { return Get(t); }
	}
	
	public IEnumerator GetEnumerator()
	{
		return statusObjects.GetEnumerator();
	}
	
	public CharacterStatus Get(TargetType type)
	{
		// An unknown type throws KeyNotFoundException instead of returning null.
		return statusObjects[type];
	}
}
