/// <summary>
/// A character's state in the game; the default, active, is the alive one.
/// </summary>
public enum CharacterGameStatus {
	active,
	dead,
}
