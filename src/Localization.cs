using UnityEngine;
using System.Collections;

public static class Localization
{
	private static Translator translator = new Translator();
	private static SimpleConfigReader reader;
	private static bool loaded;

	public static Translator GetTranslator()
	{
		return translator;
	}

	public static Coroutine WaitForTranslator()
	{
		return Coroutines.Run(Wait());
	}

	/// <summary>
	/// The first call loads the page language's text table (external/text/{language}.json.txt beside the
	/// page); every call waits until it is loaded.
	/// </summary>
	private static IEnumerator Wait()
	{
		if (reader == null)
		{
			reader = new SimpleConfigReader("external/text/" + ParameterGetter.GetParameter("language", VideoObject.language) + ".json.txt");
			yield return reader.WaitForData();
			translator.texts = reader.data;
			loaded = true;
		}
		while (!loaded)
		{
			yield return null;
		}
	}
}
