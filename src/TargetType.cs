/// <summary>
/// Two target kinds: ATTACK_TARGET, the default (0), and LOOK_TARGET.
/// </summary>
public enum TargetType
{
	ATTACK_TARGET,
	LOOK_TARGET
}
