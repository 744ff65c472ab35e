using UnityEngine;

/// <summary>
/// Reads a parameter from the query string of the page the game runs in.
/// </summary>
public static class ParameterGetter
{
	public static string GetParameter(string key, string defaultValue)
	{
		string url = Application.absoluteURL;
		int query = url.IndexOf('?');
		if (query < 0)
		{
			return defaultValue;
		}
		foreach (string pair in url.Substring(query + 1).Split('&'))
		{
			string[] keyValue = pair.Split('=');
			if (keyValue.Length == 2 && keyValue[0] == key)
			{
				return System.Uri.UnescapeDataString(keyValue[1]);
			}
		}
		return defaultValue;
	}
}
