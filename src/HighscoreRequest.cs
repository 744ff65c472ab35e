/*
 * Fetches one page of highscores: from the server script with level, offset and limit, or, in the
 * editor, from a local fake scores file. It parses entries into ranked ScoreEntry objects and
 * works out whether earlier and later pages exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighscoreRequest : WWWRequest<List<ScoreEntry>>
{
	public const bool USE_FAKE_EDITOR_SCORES = true;

	private int level;

	private int offset;

	private int count;

	public bool hasPrev;

	public bool hasNext;

	public HighscoreRequest(int levelId)
		: this(levelId, 10)
	{
	}

	public HighscoreRequest(int levelId, int count)
		: this(levelId, 0, count)
	{
	}

	public HighscoreRequest(int levelId, int offset, int count)
	{
		level = levelId;
		// Offset is clamped to at least 0 and count to at least 1; hasPrev is fixed here, while
		// hasNext is set only by a parse that succeeds.
		this.offset = Mathf.Max(offset, 0);
		this.count = Mathf.Max(count, 1);
		hasPrev = this.offset > 0;
	}

	protected override WWW CreateRequest()
	{
		string url = ((!Application.isEditor) ? string.Format("{0}scripts/highscores.php?level={1}&offset={2}&limit={3}", Support.absoluteAddress, level, offset, count) : string.Format("file://{0}/scripts/LeaderBoard/FakeScores.txt", Application.dataPath));
		return new WWW(url);
	}

	protected override List<ScoreEntry> ParseResponse(string message)
	{
		List<ScoreEntry> list = new List<ScoreEntry>();
		try
		{
			Hashtable hashtable = JSON.JsonDecode(message) as Hashtable;
			ArrayList highscores = hashtable["highscores"] as ArrayList;
			for (int i = 0; i < highscores.Count; i++)
			{
				// Each entry is parsed on its own, so one malformed entry is logged and skipped
				// without losing the rest.
				try
				{
					Hashtable entry = highscores[i] as Hashtable;
					int score = int.Parse(entry["score"].ToString());
					Hashtable user = entry["user"] as Hashtable;
					string uid = user["uid"].ToString();
					string name = user["name"].ToString();
					string nickname = user["first_name"].ToString();
					string pictureUrl = user["pic_square"].ToString();
					Person person = Person.Create(uid, name, nickname, pictureUrl);
					person.LoadPicture();
					// Rank comes from the position in the reply: offset 20 and i 0 give rank 21. A
					// skipped entry leaves a gap in the ranks.
					int rank = offset + i + 1;
					list.Add(new ScoreEntry(rank, score, person));
				}
				catch (System.Exception)
				{
					Debug.LogWarning("[HS] - Invalid score entry found.");
				}
			}
			int total = int.Parse(hashtable["total"].ToString());
			// Example: total 25, offset 10, count 10 gives 25 > 20, so a next page exists.
			hasNext = total > offset + count;
			if (list.Count > count)
			{
				// Extra entries beyond the requested count are dropped.
				list.RemoveRange(count, list.Count - count);
			}
		}
		catch (System.Exception)
		{
			Debug.LogWarning("[HS] - Highscore format incorrect.");
			// If the overall format is bad, the result is empty, even if some entries were already
			// added.
			list.Clear();
		}
		return list;
	}
}
