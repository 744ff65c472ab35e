using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random picks and index wrapping.
/// </summary>
public static class Arrays {
	public static T PickRandom<T>(IList<T> list) {
		return list[Random.Range(0, list.Count)];
	}

	public static T PickRandomAndRemove<T>(List<T> list) {
		int i = Random.Range(0, list.Count);
		T picked = list[i];
		list.RemoveAt(i);
		return picked;
	}

	/// <summary>
	/// Wraps val into 0..max-1, negatives too: Cycle(-1, 5) is 4.
	/// </summary>
	public static int Cycle(int val, int max) {
		val %= max;
		return val < 0 ? val + max : val;
	}
}
