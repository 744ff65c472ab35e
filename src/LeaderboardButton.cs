using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardButton : HUDTextButton {
	
	public LeaderBoard leaderboard;
	public CycleMode mode;
	
	/// <summary>
	/// Reselection waits until the leaderboard finishes loading; then each button of the board is
	/// selectable when another page exists in its direction.
	/// </summary>
	protected override void OnClick() {
		StartCoroutine(DoLoad());
	}
	
	private IEnumerator DoLoad() {
		
		allowSelect = false;
		
		if(mode == CycleMode.Next) leaderboard.GetNextScores();
		else leaderboard.GetPrevScores();
		
		while(leaderboard.loading) yield return null;
		foreach(LeaderboardButton b in FindObjectsOfType(typeof(LeaderboardButton)))
			if(b.leaderboard == leaderboard) b.allowSelect = b.mode==CycleMode.Next? leaderboard.hasNext : leaderboard.hasPrev;
	}
	
}
