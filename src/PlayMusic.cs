/// <summary>
/// How a music trigger brings in its asset: crossfading from the music playing, or blending it in.
/// </summary>
public static class PlayMusic {
	public enum Mode {
		CROSSFADE,
		BLEND
	}
}
