using UnityEngine;
using System.Collections;

public static class Localization
{
	private static Translator translator = new Translator();

	public static Translator GetTranslator()
	{
		return translator;
	}

	public static Coroutine WaitForTranslator()
	{
		return Coroutines.Run(Wait());
	}

	private static IEnumerator Wait()
	{
		yield break;
	}
}
