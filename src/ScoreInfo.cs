/// <summary>
/// Payload of GameEvents.scoreEvent: the points just scored and the new total.
/// </summary>
public class ScoreInfo {
	public float score;
	public float totalScore;
}
