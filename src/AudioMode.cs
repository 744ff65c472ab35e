/// <summary>
/// Two audio states; a field of this type starts as Normal.
/// </summary>
public enum AudioMode
{
	Normal,
	Muted
}
