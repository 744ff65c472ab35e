/// <summary>
/// A fade request: the value to reach and the seconds to take.
/// </summary>
public struct FadeInfo {
	public float targetValue;
	public float duration;

	public FadeInfo(float targetValue, float duration) {
		this.targetValue = targetValue;
		this.duration = duration;
	}
}
