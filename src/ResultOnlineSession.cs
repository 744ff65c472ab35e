using UnityEngine;
using System.Collections;

/// <summary>
/// The result screen's online session: logs in through the page, submits the run's coins as the
/// level's score and uploads the save, then shows the leaderboard (also after a cancelled login).
/// </summary>
public class ResultOnlineSession : MonoBehaviour {

	public LeaderBoard leaderboard;
	public int level = 1;

	private IEnumerator Start() {
		// The login dialog's texts come from the translator.
		yield return Localization.WaitForTranslator();
		FB_LoginRequest login = new FB_LoginRequest(Localization.GetTranslator());
		yield return login.Start();
		Person me = login.result;
		if (me != null) {
			SubmitScoreRequest submit = new SubmitScoreRequest(me.id, Scoring.cachedCoins, level);
			yield return submit.Start();
			SaveRequest save = new SaveRequest(Scoring.cachedCoins, level, 0, new int[0], me.id);
			yield return save.Start();
			Debug.Log("[Online] " + me + ": score " + Scoring.cachedCoins + " submit " + submit.result + ", save " + save.result);
		}
		leaderboard.gameObject.SetActive(true);
	}
}
