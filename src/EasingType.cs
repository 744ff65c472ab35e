/// <summary>
/// Easing choices; CameraShot.easingType has no initializer, so it starts as none.
/// </summary>
public enum EasingType {
	none,
	easeIn,
	easeOut,
	easeInOut,
	easeInOutMild,
}
