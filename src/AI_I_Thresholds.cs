/*
 * Holds named numeric thresholds, set in the inspector as TypedThreshold pairs and indexed into a
 * dictionary on first use. It answers range questions relative to this object's position. Distance
 * checks compare squared lengths against squared thresholds, and every bound is inclusive. Writes
 * through the indexer change only the dictionary and raise no event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TypedThreshold
{
	public ThresholdType type;
	public float value;
}

public class AI_I_Thresholds : AI_Info, IEnumerable
{	
	public TypedThreshold[]						thresholds			= new TypedThreshold[0];
	
	private Dictionary<ThresholdType, float>	_indexedThresholds;
	
	private Dictionary<ThresholdType, float> indexedThresholds
	{
		get
		{
			if (_indexedThresholds == null)
			{
				_indexedThresholds = new Dictionary<ThresholdType, float>(thresholds.Length);
				foreach(TypedThreshold threshold in thresholds)
				{
					// A repeated type in the array makes Add throw on the first lookup.
					_indexedThresholds.Add(threshold.type, threshold.value);
				}
			}
			
			return _indexedThresholds;
		}
	}

	private Transform _trans;
	
	public Transform trans
	{
		get
		{
			if (_trans == null)
				_trans = base.transform;
			
			return _trans;
		}
	}
	
	public float this[ThresholdType t]
	{
		get { return Get(t); }
		set { indexedThresholds[t] = value; }
	}

	public IEnumerator GetEnumerator()
	{
		return indexedThresholds.GetEnumerator();
	}

	public float Get(ThresholdType threshold)
	{
		return indexedThresholds[threshold];
	}
	
	public bool InRange(Vector3 pos, ThresholdType range)
	{
		return InRange(pos, range, false);
	}
	
	public bool InRange(Vector3 pos, ThresholdType range, bool flattenY)
	{
		// Squared lengths avoid a square root: for a threshold of 5 and an offset of (3, 0, 4), 25
		// <= 25 gives true. With flattenY, the offset is passed through Math.FlattenY before it is
		// measured.
		float dist = (flattenY ? Math.FlattenY(pos - trans.position).sqrMagnitude : (pos - trans.position).sqrMagnitude);
		float r = Get(range); 
		return dist <= r * r;
	}
	
	public bool InRange(Vector3 pos, ThresholdType minRange, ThresholdType maxRange)
	{
		return InRange(pos, minRange, maxRange, false);
	}
	
	public bool InRange(Vector3 pos, ThresholdType minRange, ThresholdType maxRange, bool flattenY)
	{
		float dist = (flattenY ? Math.FlattenY(pos - trans.position).sqrMagnitude : (pos - trans.position).sqrMagnitude);
		float minR = Get(minRange);
		float maxR = Get(maxRange);
		// Accepts distances from minR to maxR inclusive; with 2 and 5, a distance of 1 fails and a
		// distance of 5 passes.
		return dist >= minR * minR && dist <= maxR * maxR; 
	}
	
	public bool InRange(float value, ThresholdType minRange, ThresholdType maxRange)
	{
		// Unlike the position overloads, this one compares the value directly, not squared.
		return value >= Get(minRange) && value <= Get(maxRange);
	}
	
	public int Compare(ThresholdType threshold, float value)
	{
		// Positive when the stored threshold exceeds value, zero when they are equal, negative
		// when it is below.
		return indexedThresholds[threshold].CompareTo(value);
	}
}
