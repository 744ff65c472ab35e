/*
 * Posts a highscore save to connect.php together with a signature. The signature hashes score,
 * level, vehicle, the upgrade list, platform, user id and challenge concatenated in that order.
 * ParseResponse treats the reply as a success when it is the text success in any case, or a JSON
 * object with a game key.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class SaveRequest : WWWRequest<bool>
{
	
	int score;
	int level;
	int vehicle;
	int platform;
	int[] upgrades;
	
	string userId;
	string challenge;
	
	public SaveRequest(int score, int levelId, int vehicleId, int[] upgrades) :
		this(score, levelId, vehicleId, upgrades, string.Empty) {}
	
	public SaveRequest(int score, int levelId, int vehicleId, int[] upgrades, string userId) :
		this(score, levelId, vehicleId, upgrades, userId, string.Empty) {}
	
	public SaveRequest(int score, int levelId, int vehicleId, int[] upgrades, string userId, string challengeHash) :
		base()
	{
		this.score = score;
		this.level = levelId;
		this.vehicle = vehicleId;
		this.upgrades = upgrades;
		this.userId = userId;
		this.challenge = challengeHash;
		
		platform = 3;
	}
	
	protected override WWW CreateRequest()
	{
		string requestUrl = Support.absoluteAddress + "src/connect.php?";
		StringBuilder sBuilder = new StringBuilder();
		
		string upgradeStr = JoinInts(upgrades);
		
		WWWForm form = new WWWForm();
		form.AddField("action", "set");
		form.AddField("field", "highscores");
		
		form.AddField("score", score);
		sBuilder.Append(score);
		
		form.AddField("level", level);
		sBuilder.Append(level);
		
		form.AddField("vehicle", vehicle);
		sBuilder.Append(vehicle);
		
		form.AddField("upgrades", upgradeStr);
		sBuilder.Append(upgradeStr);
		
		form.AddField("platform", platform);
		sBuilder.Append(platform);
		
		if (!string.IsNullOrEmpty(userId))
		{
			form.AddField("uid", userId);
		}
		// The user id and challenge are always part of the signed string but are sent only when
		// non-empty, and empty ones add nothing. For score 120, level 2, vehicle 1, upgrades [3,
		// 4] and platform 3, with no user or challenge, the signed string is 120213,43.
		sBuilder.Append(userId);
		
		if (!string.IsNullOrEmpty(challenge))
		{
			form.AddField("challenge", challenge);
		}
		sBuilder.Append(challenge);
		
		form.AddField("signature", Support.GetHash( sBuilder.ToString() ));
		
		return new WWW(requestUrl, form);
	}
	
	protected override bool ParseResponse(string message)
	{
		Hashtable table = JSON.JsonDecode(message) as Hashtable;
		
		bool success = (message.ToLower() == "success" || (table != null && table.ContainsKey("game")));
		
		if (!success)
		{
			Debug.LogError("[FB] - Uploading gamedata failed.\n" + message);
		}
		
		return success;
	}
	
}
