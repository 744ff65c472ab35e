/// <summary>
/// The combatant to aim at and the speed of the turn, handed to the aiming coroutine.
/// </summary>
public class TargetingInfo {
	public Combatant target;
	public float speed;

	public TargetingInfo(Combatant target, float speed) {
		this.target = target;
		this.speed = speed;
	}
}
