// The host's online session on the result screen, standing in for the web page's flow around the game: log in
// through the page, submit the run's score and upload the save, then show the leaderboard and print each page.
using System.Collections;
using System.Linq;
using UnityEngine;

public class OnlineSession : MonoBehaviour {
	public GameObject board;
	public int level = 1;
	/// <summary>The rows the board drew after its last load, one line each.</summary>
	public string shown;

	IEnumerator Start() {
		var login = new FB_LoginRequest(Localization.GetTranslator());
		yield return login.Start();
		Person me = login.result;
		if (me != null) {
			var submit = new SubmitScoreRequest(me.id, Scoring.cachedCoins, level);
			yield return submit.Start();
			var save = new SaveRequest(Scoring.cachedCoins, level, 0, new int[0], me.id);
			yield return save.Start();
			Debug.Log("[Online] " + me + ": score " + Scoring.cachedCoins + " submit " + submit.result + ", save " + save.result);
		}
		board.SetActive(true);
		var lb = board.GetComponent<LeaderBoard>();
		while (true) {
			while (!lb.loading) yield return null;
			while (lb.loading) yield return null;
			yield return null;
			Rect table = Master2D.Rectangle("LEADERBOARD_TABLE");
			float step = Master2D.Rectangle("LEADERBOARD_ROW").height;
			shown = string.Join("\n", GUI.Host_drawn.Where(d => table.Contains(d.Key.center))
				.GroupBy(d => Mathf.FloorToInt((d.Key.y - table.y) / step))
				.Select(g => string.Join(" ", g.OrderBy(d => d.Key.x).Select(d => d.Value))));
			string buttons = string.Join(", ", board.GetComponentsInChildren<LeaderboardButton>().Select(b => b.mode + " " + (b.allowSelect ? "on" : "off")));
			Debug.Log("[Online] leaderboard from " + lb.scoreOffset + " (" + buttons + "):\n" + shown);
		}
	}
}
