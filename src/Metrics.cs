/*
 * Maps each Action to a readable event name and sends it to GoogleAnalytics under the UnityEvent
 * category. Reset fires onReset so that components can clear their session counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Metrics
{
	
	public enum Action { SCENE_LOAD, CHECKPOINT, COIN_PICKUP, DEATH }
	
	static Dictionary<Action, string> actions;
	
	static Metrics()
	{
		actions = new Dictionary<Action, string>();
		onReset = new EventInfo();
		
		actions.Add(Action.SCENE_LOAD, "Scene loaded");
		actions.Add(Action.CHECKPOINT, "Checkpoint reached");
		actions.Add(Action.COIN_PICKUP, "Picked up coin");
		actions.Add(Action.DEATH, "Player died");
	}
	
	public const string CATEGORY = "UnityEvent";
	
	public static EventInfo onReset;
	
	public static void LogEvent(Action action)
	{
		// An Action with no entry in actions would throw here; the static constructor maps all
		// four.
		GoogleAnalytics.LogEvent(CATEGORY, actions[action]);
	}
	
	public static void LogEvent(Action action, string label)
	{
		GoogleAnalytics.LogEvent(CATEGORY, actions[action], label);
	}
	
	public static void LogEvent(Action action, string label, int value)
	{
		GoogleAnalytics.LogEvent(CATEGORY, actions[action], label, value);
	}
	
	public static void Reset()
	{
		onReset.Invoke();
	}
	
}
