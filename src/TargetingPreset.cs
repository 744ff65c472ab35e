/// <summary>
/// Targeting ring and forward cone applied to PlayerTargeting by a weapon.
/// </summary>
[System.Serializable]
public class TargetingPreset {
	public float minRange;
	public float maxRange;
	public float straigthDotLimit;

	public TargetingPreset(float minRange, float maxRange, float straigthDotLimit) {
		this.minRange = minRange;
		this.maxRange = maxRange;
		this.straigthDotLimit = straigthDotLimit;
	}
}
