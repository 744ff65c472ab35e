// The title, intro-video and result scenes, and the HUD that the level holds (the HUD and menus part).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>The level HUD's layers: readouts, A/V buttons, the pause screen.</summary>
	public const string HudLayer = "hud", ControlsLayer = "controls", PauseLayer = "pause";

	/// <summary>
	/// Builds the title screen on the "menu" and "controls" layers. It places the Element2D rects
	/// first, because the buttons, texts and bar below refer to them by identifier. It then wires
	/// the MainMenu to them, sets up the character switcher and adds the A/V buttons without a
	/// pause button.
	/// </summary>
	public static void TitleScene() {
		MenuCamera();
		GameObject hud = HudRoot("menu", "controls");
		El(hud, "MAINMENU_START", 380, 400, 200, 50);
		El(hud, "MAINMENU_PLAY", 380, 400, 200, 50);
		El(hud, "MAINMENU_PLAY_TEXT", 400, 410, 160, 30);
		El(hud, "MAINMENU_LOADINGBAR", 280, 470, 400, 20);
		El(hud, "MAINMENU_LOADINGTEXT", 280, 440, 400, 24);
		El(hud, "MAINMENU_SUBTITLE", 180, 80, 600, 40);
		var menu = Obj("Main Menu", hud.transform).AddComponent<MainMenu>();
		menu.nextSceneName = IntroVideo;
		menu.gameSceneName = Level;
		// The Start button is created visible and selectable (alpha 1), while Play starts at alpha
		// 0, so Button leaves it unselectable until something raises it.
		menu.uselessButton = Button<HUDButtonGeneric>(hud, "Start", "MAINMENU_START", "menu_start", "menu", 1);
		var play = Button<HUDTilingButtonGeneric>(hud, "Play", "MAINMENU_PLAY", "menu_play", "menu", 0);
		play.elemText = "MAINMENU_PLAY_TEXT";
		play.leftTexture = play.leftTextureHover = Tex("button_left", 16, 32);
		play.rightTexture = play.rightTextureHover = Tex("button_right", 16, 32);
		menu.playButton = play;
		menu.loadingText = Text(hud, "Loading Text", "MAINMENU_LOADINGTEXT", "menu_loading", "menu", 0);
		menu.subtitleText = Text(hud, "Subtitle", "MAINMENU_SUBTITLE", "menu_subtitle", "menu", 1);
		// The loading bar also starts at alpha 0, and it shares the menu's loading text and Play
		// button, so the MainMenu and the bar act on the same objects.
		var bar = Bar<LoadingBar>(hud, "Loading Bar", "MAINMENU_LOADINGBAR", "menu", 0);
		bar.levelName = Level;
		bar.Label = menu.loadingText;
		bar.loadedText = "menu_loaded";
		// afterLoadAlpha and loadedText are only stored on the bar here; they are the values it is
		// given for its state once Level has loaded.
		bar.afterLoadAlpha = 1;
		bar.playButton = play;
		menu.progressBar = bar;
		CharacterSelectionRig();
		El(hud, "MAINMENU_NEXTCHAR", 620, 250, 48, 48);
		El(hud, "MAINMENU_PREVCHAR", 292, 250, 48, 48);
		El(hud, "MAINMENU_CHARNAME", 380, 330, 200, 30);
		// The character buttons pass null text, which Button ignores unless the component is a
		// HUDTextButton.
		Button<SwitchCharButton>(hud, "NextChar", "MAINMENU_NEXTCHAR", null, "controls", 1).mode = CycleMode.Next;
		Button<SwitchCharButton>(hud, "PrevChar", "MAINMENU_PREVCHAR", null, "controls", 1).mode = CycleMode.Prev;
		var name = Obj("CharName", hud.transform).AddComponent<CharacterNameDisplay>();
		name.element2D = "MAINMENU_CHARNAME";
		name.layer = "controls";
		AVButtons(hud, false);
	}

	/// <summary>
	/// Builds the intro-video screen on a single "menu" layer. A HUDTexture frame is placed over
	/// the MAINMENU_VIDEO rect, and the VideoMenu gets that frame, a skip button and a VideoObject,
	/// with Level as its next scene.
	/// </summary>
	public static void IntroVideoScene() {
		MenuCamera();
		GameObject hud = HudRoot("menu");
		El(hud, "MAINMENU_VIDEO", 160, 60, 640, 360);
		El(hud, "VIDEO_SKIP", 780, 530, 150, 50);
		var frame = Obj("Video Frame", hud.transform).AddComponent<HUDTexture>();
		frame.elementName = "MAINMENU_VIDEO";
		var menu = Obj("Video Menu", hud.transform).AddComponent<VideoMenu>();
		menu.nextSceneName = Level;
		menu.videoFrame = frame;
		menu.skipButton = Button<HUDButtonGeneric>(hud, "Skip", "VIDEO_SKIP", "video_skip", "menu", 0);
		// The skip button is given Escape as its selectKey, alongside the button manager's shared
		// Return and Space keys from HudRoot.
		menu.skipButton.selectKey = new[] { KeyCode.Escape };
		menu.video = Obj("Video", hud.transform).AddComponent<VideoObject>();
	}

	/// <summary>
	/// Builds the results screen, which leads back to Title. The coin and "get all coins" texts
	/// start empty, with "" as their text.
	/// </summary>
	public static void ResultScene() {
		MenuCamera();
		GameObject hud = HudRoot("menu", "controls");
		El(hud, "RESULT_COINS", 330, 200, 300, 60);
		El(hud, "RESULT_SUBTITLE", 180, 100, 600, 40);
		El(hud, "RESULT_GETALLCOINS", 180, 300, 600, 30);
		El(hud, "RESULT_PLAY", 380, 400, 200, 50);
		El(hud, "RESULT_SOUND", 880, 20, 32, 32);
		El(hud, "RESULT_SCREEN", 920, 20, 32, 32);
		var result = Obj("Result Screen", hud.transform).AddComponent<ResultScreen>();
		result.nextSceneName = Title;
		result.playButton = Button<HUDButtonGeneric>(hud, "Continue", "RESULT_PLAY", "result_continue", "menu", 0);
		result.coinsCollectedDisplay = Text(hud, "Coins", "RESULT_COINS", "", "menu", 1);
		result.subtitleText = Text(hud, "Subtitle", "RESULT_SUBTITLE", "result_subtitle", "menu", 1);
		// This text starts at alpha 0, so it is hidden when the screen opens.
		result.getAllCoinsText = Text(hud, "Get All Coins", "RESULT_GETALLCOINS", "", "menu", 0);
		var sound = Button<HUDSoundIcon>(hud, "Sound Icon", "RESULT_SOUND", null, "controls", 1);
		// The same "sound_off" texture is assigned to both the normal and the hover toggle
		// background.
		sound.toggleNormalBackground = sound.toggleHoverBackground = Tex("sound_off", 32, 32);
		Button<HUDScreenToggle>(hud, "Screen Toggle", "RESULT_SCREEN", null, "controls", 1);
		OnlinePanel(hud.transform);
	}

	/// <summary>The level's HUD, tagged "HUD".</summary>
	public static GameObject Hud() {
		// HudRoot keeps the argument order, so hudlayers[0..2] are hud, controls and pause; the
		// index 2 used below depends on that order.
		GameObject hud = HudRoot(HudLayer, ControlsLayer, PauseLayer);
		// The level's HUD is played by mouse: walking and jumping must not select or click its buttons.
		hud.GetComponent<ButtonManager>().selectKeys.Clear();
		hud.GetComponent<ButtonManager>().allowKeyboardSelect = false;
		// hudlayers[2] is the pause layer, and starting it at alpha 0 keeps the pause screen
		// hidden until PauseScreen shows it.
		hud.GetComponent<HUDLayers>().hudlayers[2].startAlpha = 0;
		El(hud, "HUD_FRAME", 10, 10, 300, 90);
		El(hud, "HUD_CHARACTER", 20, 20, 64, 64);
		El(hud, "HUD_POWER", 90, 60, 200, 16);
		// The score rect gets 6 columns and the score-update rect 3, while every other El call
		// keeps the default of 1.
		El(hud, "HUD_SCORE", 90, 20, 150, 32, 6);
		El(hud, "HUD_SCORE_UPDATE", 250, 20, 60, 32, 3);
		El(hud, "HUD_COINS", 800, 20, 60, 30);
		El(hud, "HUD_COINS_TOTAL", 860, 20, 60, 30);
		El(hud, "HUD_COINS_TEXT", 780, 50, 160, 20);
		El(hud, "NOTIFY_BG", 230, 440, 500, 120);
		El(hud, "NOTIFY_TEXT", 250, 450, 460, 100);
		El(hud, "PAUSE_TITLE", 280, 150, 400, 60);
		El(hud, "PAUSE_CONTINUE", 380, 250, 200, 50);
		El(hud, "PAUSE_QUIT", 380, 320, 200, 50);
		var frame = Obj("HUD Frame", hud.transform).AddComponent<HUDIconTexture>();
		frame.layer = HudLayer;
		frame.elementMappers.Add(new HUDIconTexture.ElementToTexture { elementName = "HUD_FRAME", texture = Tex("hud_frame", 300, 90) });
		var icon = Obj("Character Icon", hud.transform).AddComponent<HUDCharacterIcon>();
		icon.layer = HudLayer;
		icon.element_CharacterForeground = "HUD_CHARACTER";
		Bar<PowerBar>(hud, "Power Bar", "HUD_POWER", HudLayer, 1);
		var score = Obj("Score", hud.transform).AddComponent<ScoreNumber>();
		score.element2D = "HUD_SCORE";
		var update = Obj("Score Update", hud.transform).AddComponent<ScoreUpdateNumber>();
		update.element2D = "HUD_SCORE_UPDATE";
		update.hideAccces = true;
		score.layer = update.layer = HudLayer;
		// The chained assignment hands one shared Texture2D instance to both number readouts.
		score.fontSheet = update.fontSheet = Tex("digits", 256, 256);
		var coins = Obj("Coin Display", hud.transform).AddComponent<HUDCoinDisplay>();
		coins.collectedCoinsField = Text(hud, "Coins Collected", "HUD_COINS", "", HudLayer, 1);
		coins.totalCoinsField = Text(hud, "Coins Total", "HUD_COINS_TOTAL", "", HudLayer, 1);
		coins.subtextField = Text(hud, "Coins Text", "HUD_COINS_TEXT", "", HudLayer, 1);
		var notes = Obj("Notifications", hud.transform).AddComponent<HUDNotifications>();
		notes.elemBackground = "NOTIFY_BG";
		notes.elemText = "NOTIFY_TEXT";
		notes.backgroundTexture = Tex("notify_bg", 64, 64);
		notes.layer = HudLayer;
		// The notifications start invisible (alpha 0).
		notes.startAlpha = 0;
		var timer = Obj("Welcome Notification", hud.transform).AddComponent<HUDNotificationTimer>();
		// Two notification screens are queued for the start of the level, each with the value 2.
		timer.screens = new[] { new NotificiationInfo("hud_welcome", 2), new NotificiationInfo("hud_controls", 2) };
		var pause = Obj("Pause Screen", hud.transform).AddComponent<PauseScreen>();
		// Pausing shows only the pause layer and hides the readouts; the controls layer is in
		// neither list.
		pause.hudLayersToShow = new[] { PauseLayer };
		pause.hudLayersToHide = new[] { HudLayer };
		Text(hud, "Pause Title", "PAUSE_TITLE", "hud_paused", PauseLayer, 1);
		pause.continueButton = Button<HUDButtonGeneric>(hud, "Continue", "PAUSE_CONTINUE", "hud_continue", PauseLayer, 1);
		pause.quitButton = Button<HUDButtonGeneric>(hud, "Quit", "PAUSE_QUIT", "hud_quit", PauseLayer, 1);
		AVButtons(hud, true);
		var sys = Obj("System Output", hud.transform);
		sys.AddComponent<ShowSystemOutput>();
		sys.AddComponent<CheckGraphicsCard>();
		var support = Obj("Image Effect Support", hud.transform).AddComponent<SupportImageEffects>();
		support.unsupportedPlatforms = new[] { RuntimePlatform.WindowsWebPlayer, RuntimePlatform.OSXWebPlayer };
		// Camera.main is read while Hud runs, so the effects found are those under the camera
		// tagged MainCamera at that moment; if there is none, an empty array is used.
		support.unsupportedEffects = Camera.main ? Camera.main.GetComponentsInChildren<FadableImageEffect>(true) : new MonoBehaviour[0];
		return hud;
	}

	/// <summary>
	/// The "MainCamera" tag is what lets Camera.main find this camera.
	/// </summary>
	static void MenuCamera() { Obj("Main Camera", null, "MainCamera").AddComponent<Camera>(); }

	/// <summary>The HUD root every screen holds: layers, Master2D, text generator, button manager and initializers.</summary>
	static GameObject HudRoot(params string[] layers) {
		// Every screen's root is tagged "HUD". Each layer id becomes a HUDLayer in the same order
		// as the arguments.
		GameObject hud = Obj("HUD", null, "HUD");
		hud.AddComponent<HUDLayers>().hudlayers = System.Array.ConvertAll(layers, l => new HUDLayers.HUDLayer { id = l });
		hud.AddComponent<Master2D>();
		hud.AddComponent<TextGenerator>();
		var bm = hud.AddComponent<ButtonManager>();
		// Return and Space select the focused button on the menus; Hud empties this list again for
		// the level.
		bm.selectKeys = new List<KeyCode> { KeyCode.Return, KeyCode.Space };
		// The AudioPlayer sits on the root itself and plays each button's default hover and click
		// sounds.
		bm.player = hud.AddComponent<AudioPlayer>();
		bm.defaultHoverSound = Sound("button_hover");
		bm.defaultClickSound = Sound("button_click");
		var init = Obj("Initializers", hud.transform);
		init.AddComponent<GPUSettings>();
		init.AddComponent<HackSettings>();
		return hud;
	}

	/// <summary>Fullscreen, audio and (in the level) pause buttons on the "controls" layer.</summary>
	static void AVButtons(GameObject hud, bool withPause) {
		// The fullscreen and audio buttons sit at the bottom right, and the pause button goes 40
		// px to the left of the audio button when it is present.
		El(hud, "AV_FULLSCREEN", 920, 560, 32, 32);
		El(hud, "AV_AUDIO", 880, 560, 32, 32);
		var av = Obj("AV Buttons", hud.transform).AddComponent<AVButtonsMenu>();
		av.fullscreenButton = Button<HUDButtonGeneric>(hud, "Fullscreen", "AV_FULLSCREEN", null, "controls", 1);
		av.audioButton = Button<HUDButtonGeneric>(hud, "Audio", "AV_AUDIO", null, "controls", 1);
		av.texture_audio_normal = Tex("audio_normal", 32, 32);
		av.texture_audio_hover = Tex("audio_hover", 32, 32);
		av.texture_audio_off = Tex("audio_off", 32, 32);
		// The title screen passes false and the level's Hud passes true, so only the level gets a
		// pause button.
		if (withPause) {
			El(hud, "AV_PAUSE", 840, 560, 32, 32);
			av.pauseButton = Button<HUDButtonGeneric>(hud, "Pause", "AV_PAUSE", null, "controls", 1);
		}
		// The fullscreen checker shares the AVButtonsMenu's GameObject and its fullscreen button,
		// and it is handed the OSX web player as the platform to disable fullscreen for.
		var check = av.gameObject.AddComponent<AVButtonsCheckFullscreen>();
		check.fullscreenButton = av.fullscreenButton;
		check.disableFullscreenForPlatforms = new[] { RuntimePlatform.OSXWebPlayer };
		// The F key is set as the fullscreen toggle key.
		av.gameObject.AddComponent<ToggleFullScreen>().toggleButtons = new[] { KeyCode.F };
	}

	/// <summary>
	/// Creates one Element2D object tagged "Element2D". Its identifier is the name the widgets use
	/// to find it, and x, y, w, h become its screen rect (for example, 380, 400, 200, 50 is a
	/// 200×50 box).
	/// </summary>
	static void El(GameObject hud, string id, float x, float y, float w, float h, int columns = 1) {
		var e = Obj("Element2D: " + id, hud.transform, "Element2D").AddComponent<Element2D>();
		e.identifier = id;
		e.rect = new Rect(x, y, w, h);
		e.columns = columns;
	}

	/// <summary>
	/// Creates a HUDText bound to an Element2D by identifier, with its starting text, layer and
	/// alpha. An empty string means the text starts blank.
	/// </summary>
	static HUDText Text(GameObject hud, string name, string elem, string text, string layer, float alpha) {
		var t = Obj(name, hud.transform).AddComponent<HUDText>();
		t.element2D = elem;
		t.startText = text;
		t.layer = layer;
		t.startAlpha = alpha;
		return t;
	}

	/// <summary>
	/// Creates a button of type T with 64×32 normal and hover textures named after the object, for
	/// example "Play_normal". defaultAllowSelect follows the alpha, so alpha 0 gives a button that
	/// cannot be selected at first. The text is applied only when T is a HUDTextButton.
	/// </summary>
	static T Button<T>(GameObject hud, string name, string elem, string text, string layer, float alpha) where T : HUDButton {
		var b = Obj(name, hud.transform).AddComponent<T>();
		b.elemBackground = elem;
		b.normalBackground = Tex(name + "_normal", 64, 32);
		b.hoverBackground = Tex(name + "_hover", 64, 32);
		b.layer = layer;
		b.startAlpha = alpha;
		b.defaultAllowSelect = alpha > 0;
		var tb = b as HUDTextButton;
		if (tb != null) tb.text = text;
		return b;
	}

	/// <summary>
	/// Creates a bar of type T whose foreground and mask are 256×16 textures named from the object,
	/// for example "Power Bar_fg".
	/// </summary>
	static T Bar<T>(GameObject hud, string name, string elem, string layer, float alpha) where T : HUDBar {
		var b = Obj(name, hud.transform).AddComponent<T>();
		b.element2D = elem;
		b.foreground = Tex(name + "_fg", 256, 16);
		b.mask = Tex(name + "_mask", 256, 16);
		b.layer = layer;
		b.startAlpha = alpha;
		return b;
	}

	/// <summary>
	/// Returns a new blank texture of the given size, named so it can be told apart from the
	/// others.
	/// </summary>
	static Texture2D Tex(string name, int w, int h) { return new Texture2D(w, h) { name = name }; }

	/// <summary>
	/// Creates an AudioAsset on the INTERFACE channel, whose clip is built from the same name and
	/// the value 0.2f.
	/// </summary>
	static AudioAsset Sound(string name) {
		var a = ScriptableObject.CreateInstance<AudioAsset>();
		a.name = name;
		a.clip = new AudioClip(name, 0.2f);
		a.channelIdentifier = Channel.Identifier.INTERFACE;
		return a;
	}
}
