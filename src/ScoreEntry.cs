using System;
using UnityEngine;

//ScoreEntries store the result from a highscore request
[Serializable]
public class ScoreEntry
{
	
	/// <summary>
	/// Fixed at construction; the setters are private.
	/// </summary>
	public ScoreEntry(int rank, int score, Person player)
	{
		this.rank = rank;
		this.score = score;
		this.player = player;
	}
	
	public int rank { get; private set; }
	public int score { get; private set; }
	public Person player { get; private set; }
	
}
