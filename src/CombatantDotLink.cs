/// <summary>
/// Pairs a combatant with the dot of its direction and the player's forward.
/// </summary>
public class CombatantDotLink {
	public Combatant combatant;
	public float dotToPlayer;

	public CombatantDotLink(Combatant combatant, float dotToPlayer) {
		this.combatant = combatant;
		this.dotToPlayer = dotToPlayer;
	}
}
