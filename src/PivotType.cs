/// <summary>
/// A pivot kind whose only declared value is fixedAlign.
/// </summary>
public enum PivotType
{
	fixedAlign
}
