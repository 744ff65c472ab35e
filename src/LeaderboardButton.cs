using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderboardButton : HUDTextButton {
	
	public LeaderBoard leaderboard;
	public CycleMode mode;
	
	/// <summary>
	/// Reselection waits until the leaderboard finishes loading and then depends on whether another
	/// page exists in that direction.
	/// </summary>
	protected override void OnClick() {
		StartCoroutine(DoLoad());
	}
	
	private IEnumerator DoLoad() {
		
		allowSelect = false;
		
		if(mode == CycleMode.Next) leaderboard.GetNextScores();
		else leaderboard.GetPrevScores();
		
		while(leaderboard.loading) yield return null;
		allowSelect = mode==CycleMode.Next? leaderboard.hasNext : leaderboard.hasPrev;
	}
	
}
