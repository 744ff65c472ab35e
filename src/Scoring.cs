/*
 * Tracks coins collected against the number of Coin-tagged objects found at Awake, with a
 * checkpoint rollback driven by game-state events.
 */
using UnityEngine;

public class Scoring : MonoBehaviour {
	
	public static int totalCoins { get; private set; }
	public static int currentCoins { get; private set; }
	public static int cachedCoins {get; private set; }

	private void Awake()
	{
		totalCoins = GameObject.FindGameObjectsWithTag("Coin").Length;
	}

	void Start ()
	{
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
	}
	
	void OnDestroy ()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);
	}
	
	public void OnGameEvent(GameEventType eventType)
	{	
		// A checkpoint snapshots the current count and player cleanup restores it, so coins picked
		// up since the last checkpoint are dropped.
		if (eventType == GameEventType.CheckPointReached)
		{
			cachedCoins = currentCoins;
		}
		else if (eventType == GameEventType.CleanupPlayer)
		{
			currentCoins = cachedCoins;			
		}
	}
	
	public static void AddCoin(int amount)
	{
		currentCoins += amount;
	}

	public static void Reset()
	{
		currentCoins = 0;
		cachedCoins = 0;
	}
}
