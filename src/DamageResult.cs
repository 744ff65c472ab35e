/// <summary>
/// What became of a hit; new DamageInfo starts as Success.
/// </summary>
public enum DamageResult {
	None,
	Success,
	Blocked,
	Ignored,
}
