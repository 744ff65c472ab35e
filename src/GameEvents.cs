/*
 * Holds the game's shared static event channels for damage, death, game state, score and XP, plus
 * a helper that raises game-state events.
 */
using UnityEngine;

public class GameEvents : MonoBehaviour {
	public static EventInfo<DamageInfo> damageEvent = new EventInfo<DamageInfo>();
	public static EventInfo<DamageInfo> deathEvent = new EventInfo<DamageInfo>();
	public static EventInfo<GameEventType> gameStateEvent = new EventInfo<GameEventType>();
	public static EventInfo<ScoreInfo> scoreEvent = new EventInfo<ScoreInfo>();
	public static EventInfo<XPInfo> xpEvent = new EventInfo<XPInfo>();
	
	public static void OnGameStateEvent(GameEventType gameEvent)
	{
		gameStateEvent.Invoke(gameEvent);
	}
	
	/// <summary>
	/// The static channels outlive this object, so destroying it clears all their subscribers.
	/// </summary>
	void OnDestroy() {
		damageEvent.Clear();
		deathEvent.Clear();
		gameStateEvent.Clear();
		scoreEvent.Clear();
		xpEvent.Clear();
	}
}
