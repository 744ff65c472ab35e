/// <summary>
/// Gives the text for a key; with no text table loaded the key itself is the text.
/// </summary>
public class Translator
{
	public string Translate(string key)
	{
		return key;
	}
}
