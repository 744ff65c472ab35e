using UnityEngine;

/// <summary>
/// Stores the last selected character in EncryptedPrefs under a fixed key, and returns "PERSEUS"
/// when nothing is stored yet.
/// </summary>
public static class PlayerSaveData
{
	private const string DEFAULT_CHAR = "PERSEUS";

	private const string LAST_CHAR = "_lastchar_";

	private const string CHAR_PREFIX = "_char_";

	private const string SCORE_PREFIX = "_score_";

	public static string lastSelectedCharacter
	{
		get
		{
			return EncryptedPrefs.Get(LAST_CHAR, DEFAULT_CHAR);
		}
		set
		{
			EncryptedPrefs.Set(LAST_CHAR, value);
		}
	}
}
