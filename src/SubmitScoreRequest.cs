/*
 * Posts a user's score for a level to submit.php, signed with the hash of user id, score and level
 * concatenated in that order. The reply counts as Success when it is the text success, case
 * ignored, or when it decodes to a JSON object with a game key. Anything else logs an error and
 * gives Failure.
 */
using System.Collections;
using System;
using System.Text;
using UnityEngine;

//Upload score to database
//Request
public class SubmitScoreRequest : WWWRequest<ServerResponse>
{
	
	string userId;
	int score;
	int level;
	
	public SubmitScoreRequest(string userId, int score, int levelId) : base()
	{
		this.userId = userId;
		this.score = score;
		this.level = levelId;
	}
	
	protected override WWW CreateRequest()
	{
		string url = string.Format("{0}scripts/submit.php", Support.absoluteAddress);
		
		StringBuilder sBuilder = new StringBuilder();
		
		sBuilder.Append(userId);
		sBuilder.Append(score);
		sBuilder.Append(level);
		
		WWWForm form = new WWWForm();
		
		form.AddField("uid", userId);
		form.AddField("score", score);
		form.AddField("level", level);
		form.AddField("signature", Support.GetHash( sBuilder.ToString() ));
		
		// The logged text is the unhashed string that the signature is built from.
		Debug.Log( string.Format("[FB] Submitting score: {0}", sBuilder.ToString()) );
		
		return new WWW(url, form);
	}
	
	protected override ServerResponse ParseResponse(string message)
	{
		bool success = (message.ToLower() == "success");
		
		if (!success)
		{
			Hashtable table = JSON.JsonDecode(message) as Hashtable;
			
			success = (table != null && table.ContainsKey("game"));
		}
		
		if (!success)
		{
			Debug.LogError( string.Format("[FB] - Submitting score failed: {0}", message) );
		}
		
		return success ? ServerResponse.Success : ServerResponse.Failure;
	}
	
}
