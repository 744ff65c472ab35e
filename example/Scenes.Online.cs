// The online parts: the result screen's leaderboard, session and board printer, and the level's analytics components.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>The leaderboard (inactive until the ResultOnlineSession has logged in and submitted), under the HUD.</summary>
	public static void OnlinePanel(Transform hud) {
		// The 2D elements below are registered on the first Master2D found under the HUD at call
		// time.
		Master2D master = hud.GetComponentInChildren<Master2D>();
		GameObject panel = Obj("Online", hud);
		// Every rect is an offset from the origin (520, 80); the table is 5 * 60 + 20 = 320 high,
		// so it ends at y 400, and the Prev and Next buttons at y + 340 = 420 sit below it.
		float x = 520, y = 80, row = 60;
		HUDUtils.CreateElement2D(master, panel, "Table", "LEADERBOARD_TABLE", new Rect(x, y, 400, 5 * row + 20));
		// Row, Rank, Name and Score share the top y + 10 and the 60 row height; the 40 by 40
		// picture sits 5 pixels inside its 50 by 50 frame.
		HUDUtils.CreateElement2D(master, panel, "Row", "LEADERBOARD_ROW", new Rect(x + 10, y + 10, 380, row));
		HUDUtils.CreateElement2D(master, panel, "Rank", "LEADERBOARD_RANK", new Rect(x + 10, y + 10, 40, row));
		HUDUtils.CreateElement2D(master, panel, "PictureBg", "LEADERBOARD_PICTURE_BG", new Rect(x + 55, y + 15, 50, 50));
		HUDUtils.CreateElement2D(master, panel, "Picture", "LEADERBOARD_PICTURE", new Rect(x + 60, y + 20, 40, 40));
		HUDUtils.CreateElement2D(master, panel, "Name", "LEADERBOARD_NAME", new Rect(x + 115, y + 10, 180, row));
		HUDUtils.CreateElement2D(master, panel, "Score", "LEADERBOARD_SCORE", new Rect(x + 300, y + 10, 90, row));
		HUDUtils.CreateElement2D(master, panel, "Prev", "LEADERBOARD_PREV", new Rect(x + 10, y + 340, 110, 40));
		HUDUtils.CreateElement2D(master, panel, "Next", "LEADERBOARD_NEXT", new Rect(x + 280, y + 340, 110, 40));
		GameObject go = Obj("Leaderboard", panel.transform);
		// The Prev and Next buttons built below are children of this object, so they start
		// inactive along with it.
		go.SetActive(false);
		var board = go.AddComponent<LeaderBoard>();
		board.textStyle = new GUIStyle();
		board.picBg = new Texture2D(50, 50) { name = "LeaderboardPictureFrame" };
		board.icon_next = new Texture2D(110, 40) { name = "LeaderboardNext" };
		board.icon_prev = new Texture2D(110, 40) { name = "LeaderboardPrev" };
		// Each button object is named after its icon texture, and only the Next button is
		// selectable by default.
		LeaderboardButton(board, CycleMode.Prev, "LEADERBOARD_PREV", board.icon_prev);
		LeaderboardButton(board, CycleMode.Next, "LEADERBOARD_NEXT", board.icon_next);
		// The session, the printer and both buttons all hold the same LeaderBoard instance.
		Obj("OnlineSession", panel.transform).AddComponent<ResultOnlineSession>().leaderboard = board;
		Obj("LeaderboardPrinter", panel.transform).AddComponent<LeaderboardPrinter>().board = board;
		Obj("Metrics", panel.transform).AddComponent<MetricsSceneLoadEvent>().sceneName = Result;
	}

	static void LeaderboardButton(LeaderBoard board, CycleMode mode, string elem, Texture2D icon) {
		var b = Obj(icon.name, board.transform).AddComponent<LeaderboardButton>();
		b.leaderboard = board;
		b.mode = mode;
		b.elemBackground = elem;
		b.normalBackground = icon;
		// The hover texture takes the icon's name plus "Hover", e.g. "LeaderboardNext" gives
		// "LeaderboardNextHover", at the same 110 by 40 size.
		b.hoverBackground = new Texture2D(110, 40) { name = icon.name + "Hover" };
		// An empty key array, so no key is bound to select the button.
		b.selectKey = new KeyCode[0];
		b.defaultAllowSelect = mode == CycleMode.Next;
	}

	/// <summary>The level's analytics: the scene start, a component on each checkpoint and coin of the scene, and the game's end on the victory phase.</summary>
	public static void LevelMetrics() {
		Obj("Metrics").AddComponent<MetricsLevelStart>();
		// FindObjectsOfType returns only the active objects present at call time, so checkpoints
		// and coins created after this call, or inactive ones, get no metrics component.
		foreach (Checkpoint c in Object.FindObjectsOfType(typeof(Checkpoint))) c.gameObject.AddComponent<MetricsCheckpoint>().checkpoint = c;
		foreach (CoinPickup c in Object.FindObjectsOfType(typeof(CoinPickup))) c.gameObject.AddComponent<MetricsCoinPickup>().coin = c;
		var victory = (VictoryPhase)Object.FindObjectOfType(typeof(VictoryPhase));
		// Without a VictoryPhase in the scene no game-finished metric is added; otherwise the new
		// component is appended to that phase's triggersOnStart list.
		if (victory != null) victory.triggersOnStart.Add(victory.gameObject.AddComponent<MetricsGameFinishedEvent>());
	}
}
