/*
 * Maps target types to transforms. The inspector array of TypedTarget pairs is copied into a
 * dictionary on first access, and from then on reads and writes go only to the dictionary. Set
 * raises onTargetChanged when a type is added or given a different transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TypedTarget
{	
	public TargetType	type;
	public Transform	target;
	
	public TypedTarget(TargetType type, Transform target)
	{
		this.type = type;
		this.target = target;
	}
}

public class AI_I_Targets : AI_Info, IEnumerable
{	
	public TypedTarget[]						targets				= new TypedTarget[0];
	
	private Dictionary<TargetType, Transform>	_indexedTargets;
	
	public EventInfo<TargetType, Transform> onTargetChanged = new EventInfo<TargetType, Transform>();
	
	private Dictionary<TargetType, Transform> indexedTargets
	{
		get
		{
			if (_indexedTargets == null)
			{
				_indexedTargets = new Dictionary<TargetType, Transform>(targets.Length);
				foreach(TypedTarget target in targets)
				{
					// Two entries with the same type make Dictionary.Add throw here, on the first
					// lookup.
					_indexedTargets.Add(target.type, target.target);
				}
			}
			
			return _indexedTargets;
		}
	}
	
	private Transform _trans;
	
	public Transform trans
	{
		get
		{
			// Caches the component's transform after the first read.
			if (_trans == null)
				_trans = base.transform;
			
			return _trans;
		}
	}
	
	public Transform this[TargetType t]
	{
		get { return Get(t); }
		set { Set(t, value); }
	}

	public IEnumerator GetEnumerator()
	{
		return indexedTargets.GetEnumerator();
	}

	public Transform Get(TargetType type)
	{
		return indexedTargets[type];
	}
	
	public void Set(TargetType type, Transform target)
	{
		bool changed = false;
		
		if (indexedTargets.ContainsKey(type))
		{
			// Setting the same transform again raises no event, so listeners such as per-type
			// status caches are not rebuilt needlessly.
			if (indexedTargets[type] != target)
			{
				indexedTargets[type] = target;
				changed = true;
			}
		}
		else
		{
			indexedTargets.Add(type, target);
			changed = true;
		}
		
		if (changed)
			onTargetChanged.Invoke(type, target);
	}	
}
