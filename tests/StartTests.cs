using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests {
	[Fact]
	public void TitleSceneStartsAndRunsFrames() {
		Program.Start();
		PlayScript.Frames(2);
		Assert.Equal(Program.FirstScene, Application.loadedLevelName);
		Assert.True(Time.frameCount >= 120);
	}
}
