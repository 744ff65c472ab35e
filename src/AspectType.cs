/// <summary>
/// Seven aspect modes; a field of this type starts as keepPixelSize, declared first.
/// </summary>
public enum AspectType
{
	keepPixelSize,
	scaleWithResolution,
	scaleWidth,
	scaleHeight,
	scaleWidthOnly,
	scaleHeightOnly,
	scaleSmart
}
