// A plain stand-in for the game's web page: answers the scripts of Application.ExternalEval as the page's
// JavaScript would (the Facebook login of FBS.login, the googleTracker analytics).
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

public static class WebPage {
	/// <summary>The user who logs in through FBS.login; null: the player cancels the login dialog.</summary>
	public static WebUser user = new WebUser("2001", "Sam Player", "Sam");
	/// <summary>The page calls made by the game, e.g. googleTracker.push([...]) and FBS.login(...).</summary>
	public static readonly List<string> calls = new List<string>();

	public static void Eval(string script) {
		Match m = Regex.Match(script, @"(googleTracker\.push|FBS\.login)\((\[.*\]|.*?)\);");
		string call = m.Groups[1].Value + "(" + m.Groups[2].Value + ")";
		calls.Add(call);
		Console.WriteLine("[Page] " + call);
		if (m.Groups[1].Value != "FBS.login") return;
		string answer = user == null ? "cancelled" : JsonSerializer.Serialize(new { user.uid, user.name, user.first_name, user.pic_square });
		GameObject.Find(Var(script, "gameObject")).SendMessage(Var(script, "callback"), answer);
	}

	static string Var(string script, string name) {
		return Regex.Match(script, @"var\s+" + name + @"\s*=\s*'([^']*)'").Groups[1].Value;
	}
}
