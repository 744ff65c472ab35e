/// <summary>
/// Game-wide events sent through GameEvents.gameStateEvent.
/// </summary>
public enum GameEventType {
	StartCutScene,
	EndCutScene,
	StartRespawnPlayer,
	ApplyRespawnPlayer,
	FinishRespawnPlayer,
	CleanupPlayer,
	PlayerDead,
	PlayerEnterDoor,
	PlayerExitDoor,
	CheckPointReached,
	CoinPickup,
	MinotaurDead,
	CompleteLevel,
	ShowResults,
	TimeScaleChange,
}
