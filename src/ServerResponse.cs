/// <summary>
/// Two results, Success and Failure; Success is the default (0).
/// </summary>
public enum ServerResponse
{
	Success,
	Failure
}
