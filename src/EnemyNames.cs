using UnityEngine;

/// <summary>
/// Gives each enemy a name of its own: its object's name without "(Clone)" and a running number.
/// </summary>
public static class EnemyNames {
	static int count;

	public static string GiveName(GameObject go) {
		return go.name.Replace("(Clone)", "").Trim() + "_" + (++count);
	}
}
