/*
 * Turns gameplay events into Metrics calls. Counts of scene loads, coin pickups and deaths are
 * kept in static fields, so they persist when scenes reload. The pickup and death counts, and the
 * once-only guard of MetricsLevelStart, are cleared through Metrics.onReset, while the load counts
 * keep rising for the whole session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#region Events

public class MetricsGameFinishedEvent : TriggeredEvent
{
	
	public string label = "Game finished";
	
	public override void Trigger()
	{
		// Reported as a checkpoint action, with the coin total from Scoring as the value.
		Metrics.LogEvent(Metrics.Action.CHECKPOINT, label, Scoring.cachedCoins);
	}
	
}

#endregion


#region Components

public class MetricsLevelStart : MonoBehaviour
{
	
	public string label = "Game scene";
	
	static Dictionary<string, int> loads = new Dictionary<string, int>();
	
	static List<string> triggered = new List<string>();
	
	void Start()
	{
		// Each label is logged once until Metrics.Reset clears triggered, so reloading the scene
		// within the same game adds nothing.
		if (!triggered.Contains(label))
		{
			triggered.Add(label);
			
			LogEvent();
			
			Metrics.onReset.Subscribe(OnReset);
		}
	}
	
	void LogEvent()
	{
		if (loads.ContainsKey(label))
		{
			// loads is never cleared, so the value counts how many games have started with this
			// label: 1 the first time, 2 after a reset and a new start.
			loads[label]++;
		}
		else
		{
			loads.Add(label, 1);
		}
		
		Metrics.LogEvent(
			Metrics.Action.SCENE_LOAD,
			label, loads[label]
		);
	}
	
	static void OnReset()
	{
		triggered.Clear();
	}
	
}

public class MetricsCheckpoint : MonoBehaviour
{
	
	public Checkpoint checkpoint;
	
	void Awake()
	{
		checkpoint.onCheckpointReached.Subscribe(OnTrigger);
	}
	
	void OnDestroy()
	{
		if (checkpoint != null) { checkpoint.onCheckpointReached.Unsubscribe(OnTrigger); }
	}
	
	void OnTrigger()
	{
		string label = string.Format("checkpoint {0}", checkpoint.ordering);
		Metrics.LogEvent(Metrics.Action.CHECKPOINT, label);
	}
	
}

public class MetricsCoinPickup : MonoBehaviour
{
	
	public CoinPickup coin;
	
	static Dictionary<int, int> pickups = new Dictionary<int, int>();
	
	void Awake()
	{
		coin.onPickUp.Subscribe(OnPickup);
		// The static handler is removed before it is added so that it stays listed once, even
		// though every coin runs Awake.
		Metrics.onReset.Unsubscribe(OnReset);
		Metrics.onReset.Subscribe(OnReset);
	}
	
	void OnDestroy()
	{
		if (coin != null) { coin.onPickUp.Unsubscribe(OnPickup); }
	}
	
	void OnPickup()
	{
		// Counts pickups per coin id: the third pickup of coin 7 since the last reset logs the
		// label "Coin 7" with value 3.
		if (pickups.ContainsKey(coin.id))
		{
			pickups[coin.id]++;
		}
		else
		{
			pickups.Add(coin.id, 1);
		}
		
		string label = string.Format("Coin {0}", coin.id);
		Metrics.LogEvent(
			Metrics.Action.COIN_PICKUP,
			label, pickups[coin.id]
		);
	}

	static void OnReset()
	{
		pickups.Clear();
	}
	
}

public class MetricsPlayerDeathEvent : MonoBehaviour
{
	
	static Dictionary<DamageType, string> causes;
	
	public CharacterEvents playerEvents;
	
	static int numberOfDeaths = 0;
	
	static MetricsPlayerDeathEvent()
	{
		causes = new Dictionary<DamageType, string>();
		
		causes.Add(DamageType.ballistic, "Killed by a projectile");
		causes.Add(DamageType.environmental, "Killed by environmental damage");
		causes.Add(DamageType.environmental_crushing, "Killed by a crushing boulder");
		causes.Add(DamageType.falling, "Killed by a deadly drop");
		causes.Add(DamageType.melee, "Killed by the minotaur");
		causes.Add(DamageType.minotaur_rage, "Killed by the minotaur");
		causes.Add(DamageType.minotaur_headtoss, "Killed by the minotaur");
	}
	
	void Start()
	{
		playerEvents.deathEvent.Subscribe(LogEvent);
		// The static handler stays after the component is gone, so the next game's reset still
		// clears the count; it is listed once, however often the scene is loaded.
		Metrics.onReset.Unsubscribe(OnReset);
		Metrics.onReset.Subscribe(OnReset);
	}
	
	void OnDestroy()
	{
		if (playerEvents != null) { playerEvents.deathEvent.Unsubscribe(LogEvent); }
	}
	
	void LogEvent(DamageInfo info)
	{
		numberOfDeaths++;
		// The label comes from causes, which throws for a DamageType that is not listed; the value
		// is the number of deaths since the last reset.
		Metrics.LogEvent(
			Metrics.Action.DEATH,
			causes[info.damageType], numberOfDeaths
		);
	}
	
	static void OnReset()
	{
		numberOfDeaths = 0;
	}
	
}

public class MetricsSceneLoadEvent : MonoBehaviour
{
	
	public string sceneName = string.Empty;
	
	static Dictionary<string, int> loads = new Dictionary<string, int>();
	
	void Start()
	{
		// Counts loads per sceneName for the whole session, and nothing resets this dictionary.
		if (loads.ContainsKey(sceneName))
		{
			loads[sceneName]++;
		}
		else
		{
			loads.Add(sceneName, 1);
		}
		
		Metrics.LogEvent(Metrics.Action.SCENE_LOAD, sceneName, loads[sceneName]);
	}
	
}

#endregion
