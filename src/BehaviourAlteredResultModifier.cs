/// <summary>
/// Modifier that changes the damage result if any of the given behaviours is active.
/// </summary>
public class BehaviourAlteredResultModifier : DamageModifier {
	
	public DamageResult resultType = DamageResult.Blocked;
	
	public AI_Behaviour[] behaviours = new AI_Behaviour[0];
	
	public override DamageInfo Modify(DamageInfo info)
	{
		// The first active behaviour sets the result; the rest are not checked.
		foreach (var b in behaviours) {
			if (b.isActive) {
				info.damageResult = resultType;
				break;
			}
		}
		return info;
	}
	
}
