/// <summary>
/// Two combatant kinds; a field of this type starts as Enemy, declared first.
/// </summary>
public enum CombatantType {
	Enemy,
	PlayerCharacter,
}
