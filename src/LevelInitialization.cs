using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs every Initializer in the scene once and waits until all have run and report finished.
/// </summary>
public static class LevelInitialization
{
	private static List<Initializer> started = new List<Initializer>();
	private static List<Initializer> done = new List<Initializer>();

	public static Coroutine WaitUntilReady()
	{
		return Coroutines.Run(Wait());
	}

	private static IEnumerator Wait()
	{
		while (true)
		{
			bool ready = true;
			foreach (Initializer i in Object.FindObjectsOfType(typeof(Initializer)))
			{
				if (!started.Contains(i))
				{
					started.Add(i);
					i.StartCoroutine(Run(i));
				}
				ready &= done.Contains(i) && i.finished;
			}
			if (ready)
			{
				yield break;
			}
			yield return null;
		}
	}

	private static IEnumerator Run(Initializer i)
	{
		yield return i.StartCoroutine(i.Initialize());
		done.Add(i);
	}
}
