using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods used as instance calls throughout the project.
/// </summary>
public static class ExtensionMethods {
	public static Vector3 FlattenY(this Vector3 v) {
		return Math.FlattenY(v);
	}

	public static T PickRandom<T>(this IList<T> list) {
		return Arrays.PickRandom(list);
	}

	/// <summary>
	/// Adds the item unless the list holds it already; true when added.
	/// </summary>
	public static bool AddUnique<T>(this List<T> list, T item) {
		if (list.Contains(item)) return false;
		list.Add(item);
		return true;
	}

	/// <summary>
	/// The value step places further in the enum's declaration order, wrapping round.
	/// </summary>
	public static T CycleEnum<T>(this T value, int step) where T : Enum {
		Array values = Enum.GetValues(typeof(T));
		return (T)values.GetValue(Arrays.Cycle(Array.IndexOf(values, value) + step, values.Length));
	}

	/// <summary>
	/// Whether the behaviour should log debugging output: only in the editor.
	/// </summary>
	public static bool DebugMe(this MonoBehaviour m) {
		return Application.isEditor;
	}
}
