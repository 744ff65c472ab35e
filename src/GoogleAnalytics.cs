/*
 * Sends analytics events from a web player by formatting a small JavaScript function that pushes a
 * '_trackEvent' array onto the page's googleTracker queue and running it in the host page with
 * Application.ExternalEval. Each overload escapes its strings before placing them inside single
 * quotes, while the integer value is inserted unquoted.
 */
using System;
using UnityEngine;

public static class GoogleAnalytics
{
	
	public const string TRACKER_OBJECT = "googleTracker";
	
	public static void LogEvent(string category, string action)
	{
		// The doubled braces come out of string.Format as single literal braces, so the push is
		// wrapped in a function that is invoked at once.
		string evalString =
			"(function() {{ " +
				"{0}.push(['_trackEvent', '{1}', '{2}']); " +
			"}})();";
		
		Application.ExternalEval(
			string.Format(evalString, TRACKER_OBJECT, Escape(category), Escape(action))
		);
	}
	
	public static void LogEvent(string category, string action, string label)
	{
		string evalString =
			"(function() {{ " +
				"{0}.push(['_trackEvent', '{1}', '{2}', '{3}']); " +
			"}})();";
		
		Application.ExternalEval(
			string.Format(evalString, TRACKER_OBJECT, Escape(category), Escape(action), Escape(label))
		);
	}
	
	public static void LogEvent(string category, string action, string label, int value)
	{
		string evalString =
			"(function() {{ " +
				"{0}.push(['_trackEvent', '{1}', '{2}', '{3}', {4}]); " +
			"}})();";
		
		Application.ExternalEval(
			string.Format(evalString, TRACKER_OBJECT, Escape(category), Escape(action), Escape(label), value)
		);
	}
	
	//Make a value safe to embed in a single-quoted JavaScript string
	static string Escape(string value)
	{
		if (value == null) { return value; }
		
		return value
			.Replace("\\", "\\\\")
			.Replace("'", "\\'")
			.Replace("\r", "\\r")
			.Replace("\n", "\\n");
	}
	
}
