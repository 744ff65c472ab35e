/*
 * Combines time-scale requests from many callers into one Time.timeScale: each caller holds one
 * entry and the slowest request wins. Every change recomputes the scale and raises a
 * time-scale-change game event.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour {
    public const float PAUSE_TIMESCALE = 0f;


	/// <summary>
	/// Static, so requests outlive any one instance until OnDestroy clears them.
	/// </summary>
	private static Dictionary<MonoBehaviour, float> timeModifiers = 
				new Dictionary<MonoBehaviour,float>();

	public static TimeManager _instance;
	public static  TimeManager instance {
		get {
			if(_instance == null) {
				GameObject go = new GameObject("TimeManager");
				_instance = go.AddComponent<TimeManager>();
			}
			return _instance;
		}
	}

	public static void AddTimeModifier(MonoBehaviour caller, float modifier) {
		// A repeat caller replaces its earlier value.
		if(timeModifiers.ContainsKey(caller))
			timeModifiers[caller] = modifier;
		else
			timeModifiers.Add(caller, modifier);
			
		AdjustTimeScale();
	}
	
	public static bool RemoveTimeModifier(MonoBehaviour caller) {
		bool removed = timeModifiers.Remove(caller);
		// Removing a caller that is not present changes nothing.
		if (removed)
			AdjustTimeScale();		
		return removed;
	}
	
	private static void AdjustTimeScale() {
		
		float newScale;
		
		if (timeModifiers.Count == 0) {
			newScale = 1.0f;
		} else {
			// For example, requests of 0.5 and PAUSE_TIMESCALE give 0, and no requests give 1.
			newScale = float.PositiveInfinity;
			
			foreach(KeyValuePair<MonoBehaviour, float> modifier in timeModifiers) {
				newScale = Mathf.Min(modifier.Value, newScale);
			}
		}
		
		Time.timeScale = newScale;
        GameEvents.OnGameStateEvent(GameEventType.TimeScaleChange);
	}
	
	void OnDestroy() {
		// Destroying the manager drops all requests and restores normal speed.
		timeModifiers.Clear();
		Time.timeScale = 1.0f;
	}
}
