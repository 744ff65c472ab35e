/// <summary>
/// Two settings, Normal and Off; Normal is the default (0).
/// </summary>
public enum SoundType
{
	Normal,
	Off
}
