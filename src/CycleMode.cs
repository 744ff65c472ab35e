/// <summary>
/// Two cycling directions; a field of this type starts as Next.
/// </summary>
public enum CycleMode
{
	Next,
	Prev
}
