using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour, on a runner kept across scene loads.
/// </summary>
public static class Coroutines {
	static CoroutineRunner runner;

	public static Coroutine Run(IEnumerator routine) {
		if (runner == null) {
			var go = new GameObject("Coroutines");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<CoroutineRunner>();
		}
		return runner.StartCoroutine(routine);
	}
}
