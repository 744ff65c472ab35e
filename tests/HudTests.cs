/*
 * Drives the title, intro video, result screen and in-game HUD through Host and PlayScript by
 * clicking, pressing keys and waiting, then checks texts, alphas, sounds and settings. Tests
 * either load a real scene or register HudTest, a small scene with a camera and its image effects,
 * a tagged player that the HUD reads, and the level's HUD. Start clears the static loading flags
 * of GPUSettings and HackSettings, calls Program.Start and steps 18 frames before any test step
 * runs. Page writes a temporary page folder and points Application.Host_absoluteURL at it, and the
 * next scene load picks up the graphics and debug settings written there. Tests that change static
 * host values such as MovieTexture.Host_duration or the engine version set them back in finally
 * blocks.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HudTests {
	static void Wait(float s) { PlayScript.Frames(s); }
	/// <summary>
	/// Runs script lines such as "click Start" or "wait 0.6" in order, discarding the script's
	/// output.
	/// </summary>
	static void Run(params string[] lines) { new PlayScript(TextWriter.Null).Run(lines); }
	/// <summary>
	/// GameObject.Find returns null for a missing name, so a misnamed element throws here instead
	/// of giving null.
	/// </summary>
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static HUDLayers Layers { get { return Hierarchy.GetComponentWithTag<HUDLayers>("HUD"); } }

	// The initializers keep static loading flags: let the title's finish before moving on.
	static void Start() {
		// A test that ends while a scene still loads its settings leaves these static flags set.
		foreach (var t in new[] { typeof(GPUSettings), typeof(HackSettings) })
			t.GetField("loading", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Program.Start();
		Settle();
	}

	/// <summary>
	/// Also used after loading the title again, so its settings loads finish before the test goes
	/// on.
	/// </summary>
	static void Settle() { Host.Frames(18); }

	static void Load(string scene, float wait) {
		Application.LoadLevel(scene);
		Wait(wait);
	}

	/// <summary>A copy of web/ as the page's folder (with no video), with the graphics settings given.</summary>
	static void Page(string gfx, string debug = null) {
		// The folder is deleted and made again on each call, so no file from an earlier Page call
		// remains.
		string dir = Path.Combine(Path.GetTempPath(), "hudtests-page");
		if (Directory.Exists(dir)) Directory.Delete(dir, true);
		Directory.CreateDirectory(Path.Combine(dir, "external", "settings"));
		// When no debug text is given, the repository's web/debug.json.txt is copied unchanged.
		File.WriteAllText(Path.Combine(dir, "debug.json.txt"), debug ?? File.ReadAllText(Path.Combine(Program.RepoDir(), "web", "debug.json.txt")));
		File.WriteAllText(Path.Combine(dir, "external", "settings", "gfxSettings.json.txt"), gfx);
		Application.Host_absoluteURL = "file://" + dir + "/game.unity3d";
	}

	/// <summary>The level's HUD in a scene of its own, with the camera effects and the player it reads.</summary>
	static void HudScene() {
		// Only registers the scene builder; the Load below builds it by loading the scene.
		Host.RegisterScene("HudTest", () => {
			var cam = Scenes.Obj("Main Camera", null, "MainCamera");
			cam.AddComponent<Camera>();
			var grey = Scenes.Obj("Greyscale", cam.transform).AddComponent<GrayscaleMapEffect>();
			// The grayscale effect starts disabled; the pause test expects pausing to enable it.
			grey.shader = Shader.Find("Hidden/Grayscale Map");
			grey.enabled = false;
			cam.AddComponent<MappedVignetting>().shader = Shader.Find("Hidden/Mapped Vignetting");
			var player = Scenes.Obj("Player", null, "PlayerCharacter");
			// One ammo set of 40 out of 40, not unlimited, which the power bar reads.
			player.AddComponent<AmmoStorage>().startingAmmo = new[] { new AmmoStorage.AmmoSet { unlimited = false, maxAmmo = 40, startingAmmo = 40 } };
			player.AddComponent<CharacterInfo>().characterTexture = new Texture2D(64, 64) { name = "hero" };
			Scenes.Hud();
		});
		Load("HudTest", 0.6f);
	}

	[Fact]
	public void TitleShowsProgressOnFirstClickThenPlayResetsAndLoadsTheVideo() {
		// firstRun is private and static, so it is set by reflection to make this the first visit,
		// the one that needs the Start click.
		typeof(MainMenu).GetField("firstRun", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		Start();
		Wait(1);
		var start = Get<HUDButton>("Start");
		var play = Get<HUDButton>("Play");
		Assert.Equal(0f, Layers.GetAlpha("controls"));
		Assert.False(play.allowSelect);
		// Two coins are added so that the reset on Play shows as currentCoins going back to 0.
		Scoring.AddCoin(2);
		bool metricsReset = false;
		System.Action onReset = () => metricsReset = true;
		Metrics.onReset.Subscribe(onReset);
		Run("click Start", "wait 2.6");
		Assert.True(play.allowSelect);
		Assert.Equal(1f, play.visualAlpha);
		Assert.Equal(0f, start.visualAlpha);
		Assert.Equal(1f, Layers.GetAlpha("controls"));
		Assert.Equal("Ready", Get<HUDText>("Loading Text").displayText);
		Run("click Play", "wait 0.9");
		// Up to 30 more frames for the loaded level to change away from the title.
		for (int i = 0; i < 30 && Application.loadedLevelName == Scenes.Title; i++) Host.Frame();
		Assert.Equal(Scenes.IntroVideo, Application.loadedLevelName);
		Assert.Equal(0, Scoring.currentCoins);
		Metrics.onReset.Unsubscribe(onReset);
		Assert.True(metricsReset);
		// A second visit needs no first click.
		Load(Scenes.Title, 3);
		Assert.False(Get<HUDButton>("Start").allowSelect);
		Assert.True(Get<HUDButton>("Play").allowSelect);
	}

	[Fact]
	public void IntroVideoMovesOnWhenItCannotLoadIsSkippedOrEndsAndTheLevelIsSeen() {
		Start();
		// The host's movie duration is saved first, and the finally block puts it back for later
		// tests.
		float duration = MovieTexture.Host_duration;
		try {
			// The page's own placeholder video.
			MovieTexture.Host_duration = 10;
			Load(Scenes.IntroVideo, 1.5f);
			Assert.True(Get<VideoObject>("Video").isPlaying);
			// Escape skips the 10 s video: 1.2 s later the level is loaded and no FaderOnGUI
			// object is left.
			Run("press Escape", "wait 1.2");
			Assert.Equal(Scenes.Level, Application.loadedLevelName);
			Assert.Null(GameObject.Find("FaderOnGUI"));
			// A 0.5 s video is still showing after 1 s but ends on its own within the next 1.5 s.
			MovieTexture.Host_duration = 0.5f;
			Load(Scenes.IntroVideo, 1);
			Assert.Equal(Scenes.IntroVideo, Application.loadedLevelName);
			Wait(1.5f);
			Assert.Equal(Scenes.Level, Application.loadedLevelName);
			Assert.Null(GameObject.Find("FaderOnGUI"));
		} finally {
			MovieTexture.Host_duration = duration;
		}
		// The page folder has no video, so the intro can't load one and the level must already be
		// loaded 1 s later.
		Page("{\"unsupportedCards\":{},\"overrideDisable\":\"0\",\"allowGraphicsConsole\":\"0\"}");
		Load(Scenes.IntroVideo, 1);
		Assert.Equal(Scenes.Level, Application.loadedLevelName);
		// A video that cannot load lets its waiters go on.
		VideoObject video = null;
		Host.Build(() => video = Scenes.Obj("Missing Video").AddComponent<VideoObject>());
		bool waited = false;
		// The flag is set only after WaitUntilReady returns, so it proves the wait ends even when
		// the video has failed.
		video.StartCoroutine(Then(video.WaitUntilReady(), () => waited = true));
		Wait(1);
		Assert.True(video.isError);
		Assert.True(waited);
	}

	/// <summary>
	/// Yielding a Coroutine waits for it to finish, so done runs only after the wrapped coroutine
	/// completes.
	/// </summary>
	static IEnumerator Then(Coroutine c, System.Action done) {
		yield return c;
		done();
	}

	[Fact]
	public void HudReadoutsFollowTheGameAndTheirLayerFades() {
		Start();
		HudScene();
		Assert.Equal("Coins", Get<HUDText>("Coins Text").displayText);
		Scoring.AddCoin(1);
		GameEvents.scoreEvent.Invoke(new ScoreInfo { score = 50, totalScore = 1234 });
		GameObject.Find("Player").GetComponent<AmmoStorage>().AddAmmo(AmmoType.Mana, -10);
		Wait(0.1f);
		Assert.Equal(Scoring.currentCoins.ToString(), Get<HUDText>("Coins Collected").displayText);
		// The score shows 1234 over six digits with leading zeros, 0,0,1,2,3,4; the update shows
		// 50 as 5,0 followed by -1.
		Assert.Equal(new[] { 0, 0, 1, 2, 3, 4 }, Digits("Score"));
		Assert.Equal(new[] { 5, 0, -1 }, Digits("Score Update"));
		// Mana 40 less 10 leaves 30 of 40, so the bar's alpha cut reads 30/40 = 0.75.
		Assert.Equal(0.75f, Get<PowerBar>("Power Bar").GetComponentInChildren<HUDIcon>().overrideMaterial.GetFloat("_AlphaCut"));
		var fade = Scenes.Obj("Fade").AddComponent<TriggerHudFade>();
		fade.targetLayer = Scenes.HudLayer;
		fade.targetAlpha = 0.5f;
		// Fading the HUD layer to 0.5: 0.1 s in, the power bar is still between 0.6 and 0.9, and
		// 0.3 s in, all three checked elements are at 0.5.
		fade.Trigger();
		Wait(0.1f);
		Assert.InRange(Get<PowerBar>("Power Bar").visualAlpha, 0.6f, 0.9f);
		Wait(0.2f);
		Assert.Equal(0.5f, Get<PowerBar>("Power Bar").visualAlpha);
		Assert.Equal(0.5f, Get<HUDIconTexture>("HUD Frame").GetComponentInChildren<HUDIcon>().alpha);
		Assert.Equal(0.5f, Get<HUDText>("Coins Total").GetComponentInChildren<HUDIcon>().alpha);
		Assert.Equal(0, Host.exceptions);
	}

	static int[] Digits(string name) {
		// frame is a private field, so each digit icon's frame is read by reflection, in child
		// order.
		var frame = typeof(HUDIcon).GetField("frame", BindingFlags.NonPublic | BindingFlags.Instance);
		return System.Array.ConvertAll(Get<HUDNumber>(name).GetComponentsInChildren<HUDIcon>(), i => (int)frame.GetValue(i));
	}

	[Fact]
	public void NotificationsShowScreensInTurnQueueAndGiveWayToHigherPriority() {
		Start();
		HudScene();
		var notes = Get<HUDNotifications>("Notifications");
		var text = notes.GetComponent<HUDText>();
		Wait(1.2f);
		Assert.Equal("Welcome", text.displayText);
		Wait(2);
		Assert.Equal("Controls", text.displayText);
		// A key the text table has no text for shows itself.
		notes.DisplayNotification(0, new NotificiationInfo("queued", 1));
		Wait(0.5f);
		Assert.Equal("Controls", text.displayText);
		Wait(1.5f);
		Assert.Equal("queued", text.displayText);
		Assert.InRange(notes.visualAlpha, 0.9f, 1f);
		// Priority 5 with the flag set shows the Return-bound note at once and keeps it up 3 s
		// later; its second text waits behind it.
		notes.DisplayNotification(5, true, new NotificiationInfo("urgent", 0, true, 0.5f, KeyCode.Return), new NotificiationInfo("0123456789"));
		Wait(0.1f);
		Assert.Equal("urgent", text.displayText);
		Wait(3);
		Assert.Equal("urgent", text.displayText);
		// A lower one queued behind it leaves its priority: a medium one that kills lower ones queues too, first.
		notes.DisplayNotification(0, new NotificiationInfo("low", 1));
		notes.DisplayNotification(3, true, new NotificiationInfo("medium", 1));
		Wait(0.1f);
		Assert.Equal("urgent", text.displayText);
		// Return dismisses the urgent note, then its second text, medium and low follow in that
		// order.
		Run("press Return", "wait 0.5");
		Assert.Equal("0123456789", text.displayText);
		Wait(1.2f);
		Assert.Equal("medium", text.displayText);
		Wait(1);
		Assert.Equal("low", text.displayText);
		Wait(1.2f);
		// Once low has shown its time the queue is empty and the notifications fade to 0.
		Assert.Equal(0f, notes.visualAlpha);
		// One asked for before its text is ready is timed by its text once it is, and fades out.
		HUDNotifications early = null;
		Host.Build(() => {
			early = Scenes.Obj("Early Notifications", GameObject.Find("HUD").transform).AddComponent<HUDNotifications>();
			early.elemBackground = "NOTIFY_BG";
			early.elemText = "NOTIFY_TEXT";
		});
		early.DisplayNotification(0, new NotificiationInfo("early"));
		Wait(1.5f);
		Assert.Equal("early", early.GetComponent<HUDText>().displayText);
		Assert.Equal(0f, early.visualAlpha);
	}

	[Fact]
	public void ButtonsSelectByMouseAndKeysClickOnceWithTheirSoundsAndToggleSettings() {
		Start();
		HudScene();
		// The ButtonManager's audio source holds the last clip played, so its name shows which
		// button sound ran.
		var player = Hierarchy.GetComponentWithTag<ButtonManager>().player;
		bool fullScreen = Screen.fullScreen;
		Run("click Fullscreen", "wait 0.1");
		Assert.NotEqual(fullScreen, Screen.fullScreen);
		Assert.Equal("button_click", player.source.clip.name);
		// Moving the axis must leave the click as the last clip and must not put Audio into hover.
		Run("axis Horizontal -1", "axis Horizontal 0");
		Assert.Equal("button_click", player.source.clip.name);
		Assert.NotEqual(HUDButton.State.Hover, Get<HUDButton>("Audio").state);
		// The mouse moving onto a button plays the hover sound.
		Rect audio = Master2D.Rectangle("AV_AUDIO");
		// GUI rects count y from the top and input counts it from the bottom, hence the flip
		// against Screen.height.
		Input.Host_SetMousePosition(new Vector3(audio.center.x, Screen.height - audio.center.y, 0));
		Host.Frame();
		Assert.Equal("button_hover", player.source.clip.name);
		Host.Build(() => Scenes.Obj("Menu Button").AddComponent<MenuButton>());
		AudioMode mode = GameSettings.audioMode;
		// The level's HUD is played by mouse: Space (the jump key) clicks none of its buttons.
		Run("press Space", "wait 0.1");
		Assert.Equal(mode, GameSettings.audioMode);
		// Clicked (the mouse is on it): an inactive icon button drawn on its place counts the click for nothing.
		Run("hold mouse");
		Input.Host_SetMouseButton(0, false);
		Assert.False(MenuButton.RenderButtonWithIcon(Hierarchy.GetComponentWithTag<ButtonManager>(), "AV_AUDIO", "AV_AUDIO", "AV_AUDIO", new GUIContent("Audio"), false));
		Run("wait 0.1");
		Assert.NotEqual(mode, GameSettings.audioMode);
		// The icon names the new mode: audio_off when muted, otherwise audio_hover, as the mouse
		// is still over the button.
		Assert.Equal(GameSettings.audioMode == AudioMode.Muted ? "audio_off" : "audio_hover", Get<HUDButton>("Audio").GetComponentInChildren<HUDIcon>().texture.name);
		// Audio is clicked back and F is pressed; afterwards both the audio mode and fullscreen
		// must match their starting values.
		Run("click Audio", "wait 0.1", "press F");
		Assert.Equal(mode, GameSettings.audioMode);
		Assert.Equal(fullScreen, Screen.fullScreen);
		// A button with a label and no background texture shows its text and takes clicks; so does a
		// tiling button whose end caps are wider than its label.
		HUDButtonGeneric label = null;
		HUDTilingButtonGeneric narrow = null;
		Host.Build(() => {
			var hud = GameObject.Find("HUD");
			HUDUtils.CreateElement2D(hud.GetComponent<Master2D>(), hud, "Label", "LABEL", new Rect(400, 100, 160, 30));
			HUDUtils.CreateElement2D(hud.GetComponent<Master2D>(), hud, "Narrow", "NARROW", new Rect(400, 200, 60, 40));
			HUDUtils.CreateElement2D(hud.GetComponent<Master2D>(), hud, "Narrow Text", "NARROW_TEXT", new Rect(405, 205, 50, 30));
			label = Scenes.Obj("Label", hud.transform).AddComponent<HUDButtonGeneric>();
			label.elemBackground = label.elemText = "LABEL";
			label.text = "hud_continue";
			narrow = Scenes.Obj("Narrow", hud.transform).AddComponent<HUDTilingButtonGeneric>();
			narrow.elemBackground = "NARROW";
			narrow.elemText = "NARROW_TEXT";
			narrow.text = "hud_quit";
			// The same 64-wide texture serves as background and both end caps, wider than the
			// 50-wide text rect.
			narrow.normalBackground = narrow.leftTexture = narrow.rightTexture = new Texture2D(64, 32);
		});
		int clicks = 0;
		label.clickEvent.Subscribe(() => clicks++);
		narrow.clickEvent.Subscribe(() => clicks++);
		// 0.2 s for the new elements to set up, then each is clicked once, so the shared counter
		// must reach 2.
		Run("wait 0.2", "click Label", "click Narrow");
		Assert.Equal("Continue", label.GetComponent<HUDText>().displayText);
		Assert.Equal(2, clicks);
		Load(Scenes.Result, 1.2f);
		// On the result screen Sound Icon toggles audio and its icon must switch to sound_off.
		Run("click Sound Icon", "wait 0.1");
		Assert.NotEqual(mode, GameSettings.audioMode);
		Assert.Equal("sound_off", Get<HUDButton>("Sound Icon").GetComponentInChildren<HUDIcon>().texture.name);
		// The result screen keeps its select keys: Return clicks the selected sound icon.
		Run("press Return", "wait 0.1", "click Screen Toggle");
		Assert.Equal(mode, GameSettings.audioMode);
		Assert.NotEqual(fullScreen, Screen.fullScreen);
		// Fullscreen is put back before the version check so the settings below start from the
		// original state.
		Screen.fullScreen = fullScreen;
		// The fullscreen patch greys the button under engine 3.5 on a listed platform.
		Page("{\"unsupportedCards\":{},\"overrideDisable\":\"0\",\"allowGraphicsConsole\":\"0\"}", "{\"enableFullscreenPatch\":true}");
		Application.Host_unityVersion = "3.5.7f6";
		Application.Host_platform = RuntimePlatform.OSXWebPlayer;
		try {
			Application.LoadLevel(Scenes.Title);
			Settle();
			Assert.True(HackSettings.applyFullscreenPatch);
			Assert.Equal(0.5f, Get<HUDButton>("Fullscreen").alpha);
			Assert.False(Get<HUDButton>("Fullscreen").allowSelect);
		} finally {
			// Restored to fixed values, not to the ones read before the try.
			Application.Host_unityVersion = "4.3.4f1";
			Application.Host_platform = RuntimePlatform.WindowsWebPlayer;
		}
	}

	[Fact]
	public void NumberButtonsTurnBloodOnAndOff() {
		Start();
		BloodManager blood = null;
		Host.Build(() => blood = Scenes.Obj("GameManager", null, "GameManager").AddComponent<BloodManager>());
		// bloodOn is private and read by reflection: key 2 must turn it on and key 1 off.
		var on = typeof(BloodManager).GetField("bloodOn", BindingFlags.NonPublic | BindingFlags.Instance);
		Run("press 2");
		Assert.True((bool)on.GetValue(blood));
		Run("press 1");
		Assert.False((bool)on.GetValue(blood));
	}

	[Fact]
	public void PauseStopsTimeMutesAndGreysUntilResumedAndQuitLoadsTheTitle() {
		Start();
		HudScene();
		var grey = Object.FindObjectOfType(typeof(GrayscaleMapEffect)) as GrayscaleMapEffect;
		// The SFX channel's volume shows whether pausing muted the sound.
		var sfx = Channel.GetChannel(Channel.Identifier.SFX);
		Run("click Pause", "wait 0.6");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, sfx.GetVolume());
		Assert.True(grey.enabled);
		Assert.Equal(1f, Layers.GetAlpha(Scenes.PauseLayer));
		Assert.Equal(0f, Get<PowerBar>("Power Bar").visualAlpha);
		Run("click Continue", "wait 0.6");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, sfx.GetVolume());
		Assert.False(grey.enabled);
		Assert.Equal(0f, Layers.GetAlpha(Scenes.PauseLayer));
		Assert.Equal(1f, Get<PowerBar>("Power Bar").visualAlpha);
		// Pausing and then quitting loads the title, and the time scale that pausing set to 0 is
		// back at 1.
		Run("click Pause", "wait 0.6", "click Quit", "wait 0.7");
		Assert.Equal(Scenes.Title, Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ResultShowsCoinsAndTheHintOnlyWhenSomeWereMissedThenGoesOn() {
		Start();
		Host.Build(() => {
			Scenes.Obj("Coin A", null, "Coin");
			Scenes.Obj("Coin B", null, "Coin");
			Scenes.Obj("Scoring").AddComponent<Scoring>();
		});
		Wait(0.1f);
		Scoring.Reset();
		// The result counts the two tagged Coin objects as the total: 2 collected shows 2/2 with
		// the hint hidden, and none collected shows 0/2 with the hint shown.
		Scoring.AddCoin(2);
		GameEvents.OnGameStateEvent(GameEventType.CheckPointReached);
		Load(Scenes.Result, 1.2f);
		Assert.Equal("2/2", Get<HUDText>("Coins").displayText);
		Assert.Equal(0f, Get<HUDText>("Get All Coins").visualAlpha);
		Scoring.Reset();
		Load(Scenes.Result, 1.2f);
		Assert.Equal("0/2", Get<HUDText>("Coins").displayText);
		Assert.Equal(1f, Get<HUDText>("Get All Coins").visualAlpha);
		Assert.Equal("Collect every coin", Get<HUDText>("Get All Coins").displayText);
		Run("click Continue", "wait 1.2");
		Assert.Equal(Scenes.Title, Application.loadedLevelName);
	}

	[Fact]
	public void GraphicsSettingsTurnListedCardsEffectsOffAndKeepTheConsole() {
		Start();
		HudScene();
		Assert.Contains("GPU_ID", GPUSettings.systemOutput);
		Assert.True(Get<MappedVignetting>("Main Camera").enabled);
		Assert.Null(GameObject.Find("System Output"));
		int id = SystemInfo.Host_graphicsDeviceID;
		// The current device ID is listed as unsupported and the console is allowed; reloading the
		// title and the HUD scene applies these settings.
		Page("{\"unsupportedCards\":{\"" + id + "\":\"Stand-in Graphics\"},\"overrideDisable\":\"0\",\"allowGraphicsConsole\":\"1\"}");
		Application.LoadLevel(Scenes.Title);
		Settle();
		HudScene();
		Assert.False(GPUSettings.graphicsDeviceSupported);
		var vignetting = Get<MappedVignetting>("Main Camera");
		Assert.False(vignetting.enabled);
		var console = Get<ShowSystemOutput>("System Output");
		Assert.False(console.enabled);
		// The console stays disabled until Asterisk is pressed.
		Run("press Asterisk");
		Assert.True(console.enabled);
		// Supported in fullscreen only.
		Screen.fullScreen = true;
		Wait(0.1f);
		Assert.True(vignetting.enabled);
		Screen.fullScreen = false;
		Wait(0.1f);
		Assert.False(vignetting.enabled);
	}
}
