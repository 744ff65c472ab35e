/// <summary>
/// NONE, UP or DOWN; NONE is the default value (0).
/// </summary>
public enum VerticalDirection {
	NONE,
	UP,
	DOWN,
}
