/*
 * Shows one page of highscores as a HUD element, loading pages through HighscoreRequest and
 * cross-fading between them. Start builds the text styles and loads the first page; GetNextScores
 * and GetPrevScores move the page offset by leaderboardLength. _GetScores keeps loading true while
 * the request runs and the old rows fade out, so OnGUI draws no rows until the new list is in
 * place. It then fades scoresAlpha back to 1. Row alpha is the product of scoresAlpha and the
 * element's visualAlpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//Display leaderboard
public class LeaderBoard : HUDElement
{

	private const string rankFormat = "00";

	

	
	
	public int guiDepth = 1;
	public int leaderboardLength = 5;
	public Texture2D icon_next;
	public Texture2D icon_prev;
	public Texture2D picBg;
	public GUIStyle textStyle;
	public int fontSize_title = 14;
	public int fontSize_entry = 10;
	public Color leaderBoardBgColor = Color.black;
	public Color[] leaderBoardEntryBg = new Color[2] { Color.black, Color.gray };
	
	List<ScoreEntry> scores = new List<ScoreEntry>();
	
	GUIStyle titleStyle;
	GUIStyle entryStyle;
	GUIStyle scoreStyle;
	
	/// <summary>
	/// Fade level of the rows alone, from 0 to 1, driven by _FadeContent.
	/// </summary>
	float scoresAlpha = 1f;
	
	public int scoreOffset { get; private set; }
	
	public bool loading { get; private set; }
	public bool hasNext { get; private set; }
	public bool hasPrev { get; private set; }
	
	protected override void Start()
	{
		base.Start();
		
		titleStyle = new GUIStyle(textStyle);
		titleStyle.fontSize = fontSize_title;
		titleStyle.alignment = TextAnchor.MiddleCenter;
		
		entryStyle = new GUIStyle(textStyle);
		entryStyle.fontSize = fontSize_entry;

		scoreStyle = new GUIStyle(entryStyle);
		scoreStyle.alignment = TextAnchor.MiddleLeft;
		
		StartCoroutine( _GetScores(scoreOffset, leaderboardLength) );
	}
	
	public void OnGUI()
	{
		Master2D.Image("LEADERBOARD_TABLE");

		GUI.depth = guiDepth;
		GUI.color = FadedColor(Color.white);
		
		Rect tableRect = Master2D.Rectangle("LEADERBOARD_TABLE");
		
		tableRect.width -= 10f;
		tableRect.height -= 10f;
		tableRect.x += 5;
		tableRect.y += 5;
		
		Rect entryRect = Master2D.Rectangle("LEADERBOARD_ROW");
		// Each row is drawn with the previous row's rectangles moved down by the height of the
		// LEADERBOARD_ROW element.
		float step = entryRect.height;
		
		Color oldColor;
		
		oldColor = GUI.color;
		GUI.color = oldColor;
		oldColor = GUI.color;
		
		GUI.color = FadedColor(new Color(1f, 1f, 1f, scoresAlpha));
		
		if (!loading)
		{
			if (scores.Count > 0)
			{
				Rect rankRect = Master2D.Rectangle("LEADERBOARD_RANK");
				Rect picRect = Master2D.Rectangle("LEADERBOARD_PICTURE");
				Rect picBgRect = Master2D.Rectangle("LEADERBOARD_PICTURE_BG");
				Rect nameRect = Master2D.Rectangle("LEADERBOARD_NAME");
				Rect scoreRect = Master2D.Rectangle("LEADERBOARD_SCORE");
				
				for (int i = 0; i < scores.Count; i++)
				{
					GUI.DrawTexture(picRect, scores[i].player.picture);
					GUI.DrawTexture(picBgRect, picBg);
					
					GUI.Label(nameRect, scores[i].player.name, entryStyle);

					// entryStyle is shared by every row, so its alignment is switched to centre
					// for the rank label only and put back afterwards.
					TextAnchor tempAnchor = entryStyle.alignment;
					entryStyle.alignment = TextAnchor.MiddleCenter;
					GUI.Label(rankRect, scores[i].rank.ToString(), entryStyle);
					entryStyle.alignment = TextAnchor.MiddleLeft;
					GUI.Label(scoreRect, scores[i].score.ToString(), scoreStyle);
					entryStyle.alignment = tempAnchor;
					
					rankRect.y += step;
					picRect.y += step;
					picBgRect.y += step;
					nameRect.y += step;
					scoreRect.y += step;
				}
			}
			else
			{
				TextAnchor tempAnchor = entryStyle.alignment;
				entryStyle.alignment = TextAnchor.MiddleCenter;
				entryStyle.alignment = tempAnchor;
			}
		}
		else
		{
			TextAnchor tempAnchor = entryStyle.alignment;
			entryStyle.alignment = TextAnchor.MiddleCenter;
			entryStyle.alignment = tempAnchor;
		}
		
		GUI.color = oldColor;
	}
	
	public Coroutine GetNextScores()
	{
		// Returns null instead of starting a second load while one is running.
		if (loading) { return null; }
		
		return StartCoroutine( _GetScores(
			scoreOffset + leaderboardLength, leaderboardLength
		) );
	}
	
	public Coroutine GetPrevScores()
	{
		if (loading) { return null; }
		
		return StartCoroutine( _GetScores(
			scoreOffset - leaderboardLength, leaderboardLength
		) );
	}
	
	IEnumerator _GetScores(int offset, int count)
	{
		// A previous-page request from offset 3 with length 5 asks for -2, which is clamped here
		// to 0.
		offset = Mathf.Max(offset, 0);
		
		loading = true;
		hasNext = false;
		hasPrev = false;
		scoreOffset = offset;
		
		HighscoreRequest req = new HighscoreRequest(1, offset, leaderboardLength);
		yield return req.Start();
		
		scores = req.result;
		
		const float duration = 0.25f;
		
		yield return FadeContent(0f, duration);
		
		loading = false;
		hasPrev = req.hasPrev;
		hasNext = req.hasNext;
		
		yield return FadeContent(1f, duration);
	}
	
	Color FadedColor(Color c)
	{
		c.a *= visualAlpha;
		return c;
	}
	
	Coroutine FadeContent(float targetValue, float duration)
	{
		// StopCoroutine with a name only stops coroutines that were started by name, which is why
		// _FadeContent is started by its string name; a new fade replaces a running one.
		StopCoroutine("_FadeContent");
		return StartCoroutine("_FadeContent", new FadeInfo(targetValue, duration));
	}
	
	IEnumerator _FadeContent(FadeInfo info)
	{
		// Starting from the current alpha lets an interrupted fade carry on from where it stopped
		// instead of jumping.
		float start = scoresAlpha;
		
		Timer t = new Timer(info.time);
		
		while (t)
		{
			scoresAlpha = Mathf.Lerp(start, info.to, t.progress);
			yield return null;
		}
		
		// Sets the exact target once the timer ends, because the last lerp step may fall short of
		// it.
		scoresAlpha = info.to;
	}
	
	protected override void UpdateAlpha(float alpha) { }
	
}
