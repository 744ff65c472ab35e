// Stand-in for outside code: the MiniJSON-style JSON reader the scripts expect; hands on to System.Text.Json.
using System;
using System.Collections;
using System.Text;
using System.Text.Json;

// Objects come back as Hashtable, arrays as ArrayList, numbers as double; bad text gives null.
public static class JSON
{
	static string lastDecode = "";
	static int lastErrorIndex = -1;

	public static object JsonDecode(string json)
	{
		lastDecode = json ?? "";
		lastErrorIndex = -1;
		if (json == null)
			return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Convert(doc.RootElement);
		}
		catch (JsonException e)
		{
			lastErrorIndex = CharIndex(json, (int)(e.LineNumber ?? 0), (int)(e.BytePositionInLine ?? 0));
			return null;
		}
	}

	public static bool LastDecodeSuccessful() { return lastErrorIndex == -1; }

	public static int GetLastErrorIndex() { return lastErrorIndex; }

	public static string GetLastErrorSnippet()
	{
		if (lastErrorIndex == -1)
			return "";
		int start = Math.Max(0, lastErrorIndex - 5), end = Math.Min(lastDecode.Length, lastErrorIndex + 15);
		return start < end ? lastDecode.Substring(start, end - start) : "";
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = Convert(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	// The reader reports line and byte in line; the callers want the index in the text.
	static int CharIndex(string json, int line, int bytePos)
	{
		int start = 0;
		for (int i = 0; i < line; i++)
			start = json.IndexOf('\n', start) + 1;
		byte[] rest = Encoding.UTF8.GetBytes(json.Substring(start));
		return start + Encoding.UTF8.GetCharCount(rest, 0, Math.Min(bytePos, rest.Length));
	}
}
