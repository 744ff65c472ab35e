using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Stores key-value pairs as one "k|v|k|v|" string in PlayerPrefs, with a hash that includes the
/// pass. Data whose hash does not match is ignored.
/// </summary>
public class EncryptedPrefs {
	
	private const string key = "_ep";
	private const string hash = "_sp";
	private const string pass = "ENCRYPTED_PREFS_PASS_PLACEHOLDER";
	private const char mainSep = '|';
	private const char xtSep = '#';
	
	private static Dictionary<string, string> content = new Dictionary<string,string>();

	private static bool loaded = false;
	
	/// <summary>
	/// Sets the string value at the given location
	/// </summary>
	/// <param name="key">Location (key)</param>
	/// <param name="value">Value</param>
	public static void Set(string key, int value) { Set(key,value.ToString()); }
	public static void Set(string key, string value) {
		// Every set rewrites and rehashes the whole store.
		Load();
		if (!content.ContainsKey(key))
			content.Add(key, value);
		else
			content[key] = value;
		Save();
	}

	/// <summary>
	/// Gets the string value at the given location
	/// </summary>
	/// <param name="key">Location (key)</param>
	/// <returns>Stored value at key</returns>
	public static string Get(string key) { Load(); return content[key]; }
	/// <summary>
	/// The getters without a default throw on a missing key, and the numeric ones throw on a value
	/// that cannot be parsed.
	/// </summary>
	public static float GetFloat(string key) { Load(); return float.Parse(content[key]); }
	public static bool GetBool(string key) { Load(); return bool.Parse(content[key]); }
	public static int GetInt(string key) { Load(); return int.Parse(content[key]); }
	public static uint GetUInt(string key) { Load(); return uint.Parse(content[key]); }
	
	
	/// <summary>
	/// Gets the string value at the given location, or if it has not been set earlier,
	/// sets it to the given value.
	/// </summary>
	/// <param name="key">Location (key)</param>
	/// <param name="def">Value to store if key is not set yet</param>
	/// <returns>The value for the key - def if key did not exist earlier</returns>
	
	public static string Get(string key, string def) {
		Load();
		// The default is kept in memory only, because Save is not called. It persists on the next
		// Set.
		if (!content.ContainsKey(key)) content[key] = def;
		return content[key];
	}
	
	public static float GetFloat(string key, float def) {
		Load();
		if (!content.ContainsKey(key)) content[key] = def.ToString();
		return float.Parse(content[key]);
	}
	
	public static bool GetBool(string key, bool def) {
		Load();
		if (!content.ContainsKey(key)) content[key] = def.ToString();
		return bool.Parse(content[key]);
	}
	
	public static int GetInt(string key, int def) {
		Load();
		if (!content.ContainsKey(key)) content[key] = def.ToString();
		return int.Parse(content[key]);
	}
	
	public static uint GetUInt(string key, uint def) {
		Load();
		if (!content.ContainsKey(key)) content[key] = def.ToString();
		return uint.Parse(content[key]);
	}
	
	public static void DebugContent(string pre) {
		StringBuilder sB = new StringBuilder(pre);
		 
		foreach (KeyValuePair<string, string> pair in content) {
			sB.Append(pair.Key);
			sB.Append(":");
			sB.Append(pair.Value);
			sB.Append("\n");
		}
		Debug.Log (sB.ToString());
	}
	
	private static void Load() {
		if (!loaded) {
			// Loading happens once per run and again after SetData. A missing hash or a wrong one
			// leaves the store empty, and the next Save overwrites the old data.
			content.Clear();
			if (PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(hash)) {
				string val = PlayerPrefs.GetString(key);
				string storedHash = PlayerPrefs.GetString(hash);
				
				if (Support.GetHash(val + Support.GetHash(pass)) == storedHash) {
					string[] split = val.Split(mainSep);
					// Pairs are read two at a time, so the empty entry after the trailing
					// separator is dropped. A key or value containing '|' shifts the pairs.
					for (int x = 0; x < split.Length - 1; x += 2) content.Add(split[x], split[x + 1]);
				}
			}
			loaded = true;
		}
	}
	
	private static void Save() {
		StringBuilder sB = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in content) {
			sB.Append(pair.Key);
			sB.Append(mainSep);
			sB.Append(pair.Value);
			sB.Append(mainSep);
		}
		PlayerPrefs.SetString(key, sB.ToString());
		// The hash covers the stored string plus the pass hash, which matches the check in Load.
		sB.Append(Support.GetHash(pass));
		PlayerPrefs.SetString(hash, Support.GetHash(sB.ToString()));
	}
	
	/// <summary>
	/// Gets the data of all the key-value pairs
	/// </summary>
	/// <returns>The data</returns>
	public static string GetData() {
		Load();
		Save();
		StringBuilder sB = new StringBuilder();
		sB.Append(PlayerPrefs.GetString(key));
		sB.Append(xtSep);
		sB.Append(PlayerPrefs.GetString(hash));
		return sB.ToString();
	}
	
	/// <summary>
	/// Sets the data of all the key-value pairs
	/// </summary>
	/// <param name="data">Data</param>
	public static void SetData(string data) {
		string[] split = data.Split(xtSep);
		if (split.Length != 2) {
			Debug.Log("incorrect data format saving to encprf");
			return;
		}
		PlayerPrefs.SetString(key, split[0]);
		PlayerPrefs.SetString(hash, split[1]);
		// The store is read again, so the imported data replaces what is in memory.
		loaded = false;
		Load ();
	}
}
