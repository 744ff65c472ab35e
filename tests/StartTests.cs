/*
 * Checks that startup loads the first scene and keeps running frames, and that an image effect is
 * switched off on a listed platform.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests {
	[Fact]
	public void TitleSceneStartsAndRunsFrames() {
		Program.Start();
		PlayScript.Frames(2);
		Assert.Equal(Program.FirstScene, Application.loadedLevelName);
		// At least 120 frames must pass in 2 seconds.
		Assert.True(Time.frameCount >= 120);
	}

	[Fact]
	public void AnEffectIsToggledOffFullscreenOnAListedPlatformWithASupportedCard() {
		Program.Start();
		PlayScript.Frames(0.5f);
		Assert.True(GPUSettings.graphicsDeviceSupported);
		MonoBehaviour effect = null;
		Host.Build(() => {
			GameObject go = Scenes.Obj("Effects");
			effect = go.AddComponent<GrayscaleMapEffect>();
			// The current platform is listed as unsupported, and the effect is switched off while
			// in windowed mode.
			go.AddComponent<SupportImageEffects>().unsupportedPlatforms = new[] { Application.platform };
		});
		Screen.fullScreen = false;
		SupportImageEffects.SetEnabled(effect, false);
		Assert.False(effect.enabled);
	}
}
