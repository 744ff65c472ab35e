/// <summary>
/// The side a combatant fights on; members of one faction do not hurt each other.
/// </summary>
public enum CombatFaction {
	enemy,
	player,
}
