/// <summary>
/// Three values, DONT_ANIMATE being the default (0), then ANIMATE_LEFT and ANIMATE_RIGHT.
/// </summary>
public enum SelectionMethod {
	DONT_ANIMATE,
	ANIMATE_LEFT,
	ANIMATE_RIGHT,
}
