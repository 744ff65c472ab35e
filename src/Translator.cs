/// <summary>
/// Gives the text for a key from the loaded text table; a key the table has no text for is its own text.
/// </summary>
public class Translator
{
	public SimpleConfigReader.Data texts = new SimpleConfigReader.Data(null);

	public string Translate(string key)
	{
		return texts.Read(key, key);
	}
}
