using UnityEngine;
using System.Collections;

/// <summary>
/// Reads a JSON object from a text file beside the page. A missing or malformed file leaves the
/// data empty, so every Read gives its default.
/// </summary>
public class SimpleConfigReader
{
	public class Data
	{
		private Hashtable values;

		public Data(Hashtable values)
		{
			this.values = values ?? new Hashtable();
		}

		public T Read<T>(string key, T defaultValue)
		{
			return values[key] is T ? (T)values[key] : defaultValue;
		}
	}

	private string file;

	public Data data { get; private set; }

	public SimpleConfigReader(string file)
	{
		this.file = file;
		data = new Data(null);
	}

	public Coroutine WaitForData()
	{
		return Coroutines.Run(Load());
	}

	private IEnumerator Load()
	{
		WWW www = new WWW(file);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Unable to read " + file + "\n" + www.error);
			yield break;
		}
		data = new Data(JSON.JsonDecode(www.text) as Hashtable);
	}
}
