// The host's view of the result screen's leaderboard: after each load of the board it prints the rows drawn, one line each.
using System.Collections;
using System.Linq;
using UnityEngine;

public class LeaderboardPrinter : MonoBehaviour {
	public LeaderBoard board;
	/// <summary>The rows the board drew after its last load, one line each.</summary>
	public string shown;

	IEnumerator Start() {
		while (true) {
			while (!board.loading) yield return null;
			while (board.loading) yield return null;
			yield return null;
			Rect table = Master2D.Rectangle("LEADERBOARD_TABLE");
			float step = Master2D.Rectangle("LEADERBOARD_ROW").height;
			shown = string.Join("\n", GUI.Host_drawn.Where(d => table.Contains(d.Key.center))
				.GroupBy(d => Mathf.FloorToInt((d.Key.y - table.y) / step))
				.Select(g => string.Join(" ", g.OrderBy(d => d.Key.x).Select(d => d.Value))));
			string buttons = string.Join(", ", board.GetComponentsInChildren<LeaderboardButton>().Select(b => b.mode + " " + (b.allowSelect ? "on" : "off")));
			Debug.Log("[Online] leaderboard from " + board.scoreOffset + " (" + buttons + "):\n" + shown);
		}
	}
}
