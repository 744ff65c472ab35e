/*
 * Drives the level scene frame by frame through the host and checks what its phases, trigger
 * volumes, HUD, platforms, scoring, time scale and audio channels do. Each test first calls Level,
 * or repeats its steps by hand, so statics that outlive a scene load are reset before the level
 * loads. It then moves the player with Put, presses buttons with Press and advances time with
 * Wait. Seen, the game's event log, is cleared after loading so assertions on event order see only
 * events raised during the test. Private fields and methods are read or invoked through reflection
 * where a test needs state the game does not expose.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests {
	/// <summary>
	/// Every duration in these tests is spent here, as game frames handed to PlayScript.Frames.
	/// </summary>
	static void Wait(float s) { PlayScript.Frames(s); }
	/// <summary>
	/// A name with no match in the scene throws when GetComponent is called on the null that
	/// GameObject.Find returns, rather than giving null.
	/// </summary>
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// Resolved on every access, so after a respawn or reload it returns whichever object carries
	/// the tag then.
	/// </summary>
	static GameObject Player { get { return GameObject.FindWithTag("PlayerCharacter"); } }
	static List<GameEventType> Seen { get { return GameEventLog.seen; } }
	/// <summary>
	/// Reads a private static field; GetValue(null) is valid only because the field is static.
	/// </summary>
	static object Static(System.Type t, string field) { return t.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }

	/// <summary>The level from a fresh start, with the game's statics as a new run has them.</summary>
	static void Level(float wait = 4f) {
		// The host is started, then 0.3 s of frames run before the statics are reset.
		Program.Start();
		Wait(0.3f);
		// These resets clear state that lives outside scenes, so one test's checkpoints, coins,
		// minotaur progress or pega lock cannot leak into the next.
		RespawnManager.Reset();
		Scoring.Reset();
		MinotaurPhase.Reset();
		TogglePegasusMode.AllowPegaToggle();
		CharacterSelection.selectedCharacter = null;
		Application.LoadLevel(Scenes.Level);
		// One frame lets the load take effect before the log is cleared, so events raised by the
		// load itself are not in Seen.
		Host.Frame();
		Seen.Clear();
		// The default 4 s carries the level past its fade-in and intro pan, which the first test
		// sees finished at 0.5 + 1.1 + 2.5 = 4.1 s, so most tests start in exploration.
		Wait(wait);
	}

	/// <summary>Puts the player (its root) at `at` and lets the physics see it.</summary>
	static void Put(float x, float z = 0, float wait = 0.1f) {
		// Only the root moves and y is always 0; the wait lets triggers and physics react to the
		// new position.
		Player.transform.position = new Vector3(x, 0, z);
		Wait(wait);
	}

	/// <summary>
	/// The button is down for exactly one host frame, so code that looks for a press sees it once.
	/// </summary>
	static void Press(string button) {
		Input.Host_SetButton(button, true);
		Host.Frame();
		Input.Host_SetButton(button, false);
	}

	/// <summary>
	/// damager may be null, which the wave test uses for damage with no attacker.
	/// </summary>
	static DamageInfo Hit(Combatant victim, float damage, Combatant damager) {
		return new DamageInfo(DamageType.melee, damage, damager) { victim = victim };
	}

	[Fact]
	public void ExplorationFadesInThenTheIntroPanPlaysInSightWithThePegaToggleHeld() {
		// After only 0.5 s the fade is midway, with alpha between 0.3 and 0.7, exploration
		// running, the intro not started and the pega toggle locked.
		Level(0.5f);
		Assert.True(Get<ExplorationPhase>("ExplorationPhase").running);
		Assert.False(Get<IntroPhase>("IntroPhase").running);
		Assert.InRange(Fader.color.a, 0.3f, 0.7f);
		Assert.False((bool)Static(typeof(TogglePegasusMode), "allowed"));
		// At 1.6 s the intro pan runs inside a cutscene with the fader fully clear.
		Wait(1.1f);
		Assert.True(Get<IntroPhase>("IntroPhase").running);
		Assert.Equal(0f, Fader.color.a);
		Assert.True(Hierarchy.GetComponentWithTag<CutsceneManager>().inCutscene);
		// By 4.1 s the intro has completed, the HUD layer is back at full alpha and EndCutScene is
		// the last event raised.
		Wait(2.5f);
		Assert.True(Get<IntroPhase>("IntroPhase").completed);
		Assert.True(Get<ExplorationPhase>("ExplorationPhase").running);
		Assert.Equal(1f, Hierarchy.GetComponentWithTag<HUDLayers>("HUD").GetAlpha(Scenes.HudLayer));
		Assert.False(Hierarchy.GetComponentWithTag<CutsceneManager>().inCutscene);
		Assert.Equal(GameEventType.EndCutScene, Seen.Last());
	}

	[Fact]
	public void MinotaurDeathStartsVictoryWhichTurnsThePlayerAndLoadsTheResults() {
		Level();
		var minotaur = Get<MinotaurPhase>("MinotaurPhase");
		// ActivatePhase(null) starts the minotaur phase directly, without playing the level up to
		// it.
		minotaur.ActivatePhase(null);
		Wait(2.5f);
		Assert.True(minotaur.running);
		// Raising MinotaurDead completes the phase within the same call, and CompleteLevel is
		// logged within 0.1 s.
		GameEvents.OnGameStateEvent(GameEventType.MinotaurDead);
		Assert.True(minotaur.completed);
		Wait(0.1f);
		Assert.Contains(GameEventType.CompleteLevel, Seen);
		// After 2.3 s more, victory runs with the player facing world forward and playing Victory;
		// 4.5 s later the results scene is loaded.
		Wait(2.3f);
		Assert.True(Get<VictoryPhase>("VictoryPhase").running);
		Assert.Equal(Vector3.forward, Player.transform.forward);
		Assert.True(Player.GetComponentInChildren<Animation>().IsPlaying("Victory"));
		Wait(4.5f);
		Assert.Equal(Scenes.Result, Application.loadedLevelName);
	}

	[Fact]
	public void WaveSpawnsTopsUpAndCompletesThePhaseOnPlayerDamageOnly() {
		Level();
		// At x 71.8 the attack phase starts and exploration completes; the first wave holds two
		// combatants, the first within 1 unit of (78, 0, 0).
		Put(71.8f, 0, 0.3f);
		var attack = Get<AttackPhase>("AttackPhase");
		var wave = Get<AttackWave>("Wave_1");
		var goal = Get<AWE_CompletePhaseWhenKilled>("Goal");
		Assert.True(attack.running);
		Assert.True(Get<ExplorationPhase>("ExplorationPhase").completed);
		Assert.Equal(2, wave.combatants.Count);
		Assert.InRange((wave.combatants[0].transform.position - new Vector3(78, 0, 0)).magnitude, 0, 1);
		float h = wave.combatants[0].GetComponent<CharacterStatus>().maxHealth;
		// The goal counts down the wave's total health: two combatants of maxHealth h give 2h.
		Assert.Equal(2 * h, goal.damageRemaining);
		Combatant hero = Player.GetComponentInChildren<Combatant>();
		// Damage from another wave member and damage with a null damager both leave the goal at
		// 2h; only the hero's damage counts.
		wave.combatants[0].GetComponent<CharacterStatus>().DoHarm(Hit(wave.combatants[0], h / 2, wave.combatants[1]));
		wave.combatants[0].GetComponent<CharacterStatus>().DoHarm(Hit(wave.combatants[0], 1, null));
		Assert.Equal(2 * h, goal.damageRemaining);
		// A hit of h from the hero kills the second combatant, so the remaining damage drops from
		// 2h to h and the first-kill events and audio fire, but the phase stays open.
		wave.combatants[1].GetComponent<CharacterStatus>().DoHarm(Hit(wave.combatants[1], h, hero));
		Assert.Equal(h, goal.damageRemaining);
		Assert.True(Get<AWE_TriggerEventsWhenNumberKilled>("OnFirstKill").completed);
		Assert.True(Get<AudioPlayer>("OnFirstKill").isPlaying);
		Assert.False(attack.completed);
		// The gate polygon's block layers are recorded so the test can see them change when the
		// phase completes.
		NavigationPolygon gate = NavigationMesh.FindPolygonForPoint(new Vector3(90, 0, 2));
		int blocked = gate.blockLayers;
		// Destroying both combatants makes the wave top up with exactly one new combatant, which
		// also becomes the arena flock's only member.
		foreach (Combatant c in wave.combatants.ToArray()) Object.Destroy(c.gameObject);
		Wait(0.1f);
		Assert.Single(wave.combatants);
		Assert.Same(wave.combatants[0].gameObject, GameObject.Find("Wave Arena").GetComponent<FlockCreator>().members.Single());
		// The remaining h of hero damage brings the goal to zero: the phase and wave complete, the
		// chimera attacker switch interval becomes 15 and the gate's block layers change.
		wave.combatants[0].GetComponent<CharacterStatus>().DoHarm(Hit(wave.combatants[0], h, hero));
		Assert.True(attack.completed);
		Assert.Equal(AttackWave.AttackWaveState.Completed, wave.attackWaveState);
		Assert.Equal(15f, Hierarchy.GetComponentWithTag<ChimeraControl>().minAttackerSwitchInterval);
		Assert.NotEqual(blocked, gate.blockLayers);
		// One step later the barrier is gone and the minotaur phase runs.
		Wait(0.1f);
		Assert.Null(GameObject.Find("Wave Barrier"));
		Assert.True(Get<MinotaurPhase>("MinotaurPhase").running);
		// A completed wave passes on no more damage to its live combatants.
		AttackWave chimeras = Get<AttackWave>("ChimeraWave");
		bool forwarded = false;
		// The flag is set only if the wave raises its damage event for the hit below.
		chimeras.combatantDamageEvent.Subscribe(d => forwarded = true);
		chimeras.combatants[0].GetComponent<CharacterStatus>().DoHarm(Hit(chimeras.combatants[0], 1, hero));
		Assert.False(forwarded);
	}

	[Fact]
	public void TriggerVolumesFireOnceOrOnEachEntrySwitchCamerasAndKill() {
		Level();
		// A foe placed at x 72 does not start the attack phase; only the player's entry does.
		GameObject.Find("TargetFoe1").transform.position = new Vector3(72, 0, 0);
		Wait(0.1f);
		Assert.False(Get<AttackPhase>("AttackPhase").running);
		// The toggle is locked first so the volume at x 6 can be seen allowing it again.
		TogglePegasusMode.DisallowPegaToggle();
		Put(6, 0, 0.1f);
		// Entering at x 6 creates one SoundBlast and starts the level music. 0.5 s later a HUD
		// notification is displaying, and by 1.2 s the toggle is allowed and the controls layer
		// sits at half alpha.
		Assert.Single(Object.FindObjectsOfType(typeof(AudioPlayer)).Cast<AudioPlayer>().Where(p => p.name == "SoundBlast"));
		Assert.True(Music.instance.transform.Find("LevelMusic").GetComponent<AudioPlayer>().isPlaying);
		Assert.False((bool)Static(typeof(TogglePegasusMode), "allowed"));
		Wait(0.5f);
		Assert.True((bool)typeof(HUDNotifications).GetField("displaying", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(Hierarchy.GetComponentWithTag<HUDNotifications>()));
		Wait(0.7f);
		Assert.True((bool)Static(typeof(TogglePegasusMode), "allowed"));
		Assert.Equal(0.5f, Hierarchy.GetComponentWithTag<HUDLayers>("HUD").GetAlpha(Scenes.ControlsLayer));
		// Leaving to x 0 and coming back still leaves one SoundBlast, and the toggle is still
		// locked 1.5 s later, so this volume fires only once.
		TogglePegasusMode.DisallowPegaToggle();
		Put(0, 0, 0.5f);
		Put(6, 0, 0.1f);
		Assert.Single(Object.FindObjectsOfType(typeof(AudioPlayer)).Cast<AudioPlayer>().Where(p => p.name == "SoundBlast"));
		Wait(1.5f);
		Assert.False((bool)Static(typeof(TogglePegasusMode), "allowed"));
		CameraControl cam = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
		// Camera layer 1 has weight 1 inside the volume at x 68 and 0 at x 66.4, so it follows
		// each entry and exit.
		Put(68, 0, 0.6f);
		Assert.Equal(1f, cam.layers.Single(l => l.layerNumber == 1).weight);
		Put(66.4f, 0, 0.6f);
		Assert.Equal(0f, cam.layers.Single(l => l.layerNumber == 1).weight);
		// A damage collider is added if the player has none, so the kill volume at x -26 can
		// deliver its damage.
		if (Player.GetComponentInChildren<CombatDamageCollider>() == null)
			Player.AddComponent<CombatDamageCollider>().characterEvents = Player.GetComponent<CharacterEvents>();
		Put(-26, 0, 0.5f);
		Assert.Equal(0f, Player.GetComponent<CharacterStatus>().health);
		Assert.Contains(GameEventType.PlayerDead, Seen);
	}

	[Fact]
	public void CheckpointSavesCoinsAndDeathReloadsTheLevelThere() {
		Level();
		// Stepping to x 3 and then x 8 takes one coin and reaches Checkpoint 0. The coin is
		// cached, the checkpoint's collider is disabled so it cannot fire again, and its respawn
		// transform becomes the spawner's point.
		Put(3, 0, 0.1f);
		Put(8, 0, 0.6f);
		Assert.Equal(1, Scoring.cachedCoins);
		Assert.False(GameObject.Find("Checkpoint 0").GetComponent<Collider>().enabled);
		Assert.Same(Get<Checkpoint>("Checkpoint 0").respawnPosition, Get<PlayerSpawner>("PlayerSpawner").spawnPoint);
		// The light is mid-fade, between 0.3 and 0.8, and is at 1 by the next check.
		Light light = GameObject.Find("Checkpoint 0").GetComponentInChildren<Light>();
		Assert.InRange(light.intensity, 0.3f, 0.8f);
		// A second coin at x 9.5 raises the current count to 2, while the cached count stays at 1.
		Put(9.5f, 0, 0.6f);
		Assert.Equal(2, Scoring.currentCoins);
		Assert.Equal(1f, light.intensity);
		Seen.Clear();
		var status = Player.GetComponent<CharacterStatus>();
		// Host.exceptions counts exceptions raised in frames; an unchanged count means the death
		// path threw none.
		int faults = Host.exceptions;
		status.DoHarm(new DamageInfo(DamageType.minotaur_headtoss, 1000, null));
		Assert.Equal(faults, Host.exceptions);
		Wait(9);
		// After 9 s PlayerDead precedes CleanupPlayer. Skip(1) drops the first event whose name
		// ends in RespawnPlayer, and the rest must be exactly Start, Apply and Finish in that
		// order.
		Assert.True(Seen.IndexOf(GameEventType.PlayerDead) < Seen.IndexOf(GameEventType.CleanupPlayer));
		Assert.Equal(new[] { GameEventType.StartRespawnPlayer, GameEventType.ApplyRespawnPlayer, GameEventType.FinishRespawnPlayer },
			Seen.Where(e => e.ToString().EndsWith("RespawnPlayer")).Skip(1));
		// The player is back at the checkpoint, within 0.05 of (8, 0.02, 0), with coins rolled
		// back to the cached 1 and the light still at 1.
		Assert.InRange((Player.transform.position - new Vector3(8, 0.02f, 0)).magnitude, 0, 0.05f);
		Assert.Equal(1, Scoring.currentCoins);
		Assert.Equal(1f, GameObject.Find("Checkpoint 0").GetComponentInChildren<Light>().intensity);
		Wait(3.5f);
		// Holding left for 1.5 s leaves x between 7.5 and 8 and the coin count at 1.
		Input.Host_SetAxis("Horizontal", -1);
		Wait(1.5f);
		Input.Host_SetAxis("Horizontal", 0);
		Assert.InRange(Player.transform.position.x, 7.5f, 8f);
		Assert.Equal(1, Scoring.currentCoins);
		// A removed respawn manager reloads the level no more on the next cleanup.
		GameObject checkpoint = GameObject.Find("Checkpoint 0");
		// Destroy takes effect at the end of the frame, hence the wait before the event is raised.
		Object.Destroy(GameObject.Find("RespawnManager"));
		Wait(0.1f);
		GameEvents.OnGameStateEvent(GameEventType.CleanupPlayer);
		Wait(0.1f);
		// Unity's overloaded == makes a destroyed object equal null, so != null shows the
		// checkpoint survived because no reload happened.
		Assert.True(checkpoint != null);
	}

	[Fact]
	public void DoorWalksThePlayerInAndOutOfTheConnectedDoor() {
		Level();
		Put(19.2f, 0, 0.6f);
		// The hint is drawn 60 pixels left of the door's notifier in screen space, matched to 2
		// decimals.
		Vector3 hintAt = Camera.main.WorldToScreenPoint(Get<DoorTrigger>("Door A").notifierPosition);
		Assert.Equal(hintAt.x - 60, Master2D.GetElement2D("DOOR_HINT").rect.x, 2);
		Assert.Equal(1f, GameObject.Find("Door Hint").GetComponent<HUDTexture>().alpha, 2);
		// walkSpeed 1 slows the walk, so 0.6 s after the press x is still between 19.3 and 19.9.
		Get<DoorTrigger>("Door A").walkSpeed = 1;
		Seen.Clear();
		Press("TriggerDoor");
		Wait(0.6f);
		Assert.InRange(Player.transform.position.x, 19.3f, 19.9f);
		// 6 s later the player stands at the connected door near (62, 0, 0). The log runs from
		// PlayerEnterDoor first to PlayerExitDoor last, and the cutscene and fade have both ended.
		Wait(6);
		Assert.InRange((Player.transform.position - new Vector3(62, 0, 0)).magnitude, 0, 0.01f);
		Assert.Equal(GameEventType.PlayerEnterDoor, Seen.First());
		Assert.Equal(GameEventType.PlayerExitDoor, Seen.Last());
		Assert.False(Hierarchy.GetComponentWithTag<CutsceneManager>().inCutscene);
		Assert.Equal(0f, Fader.color.a);
	}

	[Fact]
	public void PlatformEasesPausesAndCarriesARider() {
		Level(0.1f);
		Transform slab = GameObject.Find("Platform").transform;
		// Standing at x 11 puts the player on the platform: 0.9 s later the platform is between 12
		// and 13 and the player is parented under Riders.
		Put(11, 0, 0.9f);
		Assert.InRange(slab.position.x, 12f, 13f);
		Assert.Same(GameObject.Find("Riders").transform, Player.transform.parent);
		// By 2.4 s the platform has eased to its end at 14 with the rider on it; 1.5 s later it is
		// on its way back.
		Wait(1.5f);
		Assert.Equal(14f, slab.position.x, 3);
		Assert.InRange(Player.transform.position.x, 13.5f, 14.5f);
		Wait(1.5f);
		Assert.InRange(slab.position.x, 11f, 13.9f);
		// The position is then held: 30 s later the platform has not moved from it.
		float x = slab.position.x;
		Wait(30);
		Assert.Equal(x, slab.position.x, 2);
		// Reset and a start again while the loop runs leave one loop: one Pause a leg.
		var mover = GameObject.Find("Moving Platform").GetComponent<MovingPlatform>();
		// Counts calls to Pause, which the test expects once per leg.
		var pauses = mover.gameObject.AddComponent<PauseCounter>();
		mover.Reset();
		// OnActivate is private, so reflection starts the loop again on top of Reset; over 6 s
		// exactly two pauses must be counted.
		typeof(MovingPlatform).GetMethod("OnActivate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mover, null);
		Wait(6);
		Assert.Equal(2, pauses.count);
		// Unloading the level unparents the rider as the platform goes; the hero goes all the same.
		GameObject hero = Player;
		Assert.Same(GameObject.Find("Riders").transform, hero.transform.parent);
		// Loading the title destroys the hero even though it is parented under Riders; hero ==
		// null relies on Unity's equality for destroyed objects.
		Application.LoadLevel(Scenes.Title);
		Wait(0.5f);
		Assert.True(hero == null);
	}

	[Fact]
	public void PlayableAreasKeepTheMemberInsideTheCircleAndOutOfTheNoFlyZone() {
		Level(0.1f);
		Transform pega = GameObject.FindWithTag("Pegasus").transform;
		// (300, 5, 0) is outside the circle. One 0.05 s step pulls the pegasus back to radius 150
		// on the x axis, within 0.5 with height ignored, and turns its heading so it no longer
		// points outward.
		pega.position = new Vector3(300, 5, 0);
		pega.forward = new Vector3(1, 0, 0.2f);
		Wait(0.05f);
		Assert.InRange((pega.position - new Vector3(150, pega.position.y, 0)).magnitude, 0, 0.5f);
		Assert.True(Vector3.Dot(pega.forward, Vector3.right) < 0.01f);
		// z 52 lies in the no-fly zone, which pushes the pegasus back to its edge at z 50.
		pega.position = new Vector3(40, 5, 52);
		Wait(0.05f);
		Assert.Equal(50f, pega.position.z, 3);
	}

	[Fact]
	public void CoinsAndScoreAndXpDisplaysShowWhatTheyCarry() {
		Level();
		// The level holds four coins; stepping over x 3 and x 4 collects two, and a collected
		// coin's object is gone.
		Assert.Equal(4, Scoring.totalCoins);
		Put(3, 0, 0.1f);
		Put(4, 0, 0.1f);
		Assert.Equal(2, Scoring.currentCoins);
		Assert.Null(GameObject.Find("Coin 0"));
		GameObject.Find("TargetFoe1").transform.position = new Vector3(66, 0, 0);
		Wait(0.1f);
		Assert.NotNull(GameObject.Find("Coin 3"));
		// One score event and one XP event: Score shows the total 105 and Score Update shows the 5
		// gained, all at full alpha, and the XP text has faded to 0 by 1.5 s.
		GameEvents.scoreEvent.Invoke(new ScoreInfo { score = 5, totalScore = 105 });
		GameEvents.xpEvent.Invoke(new XPInfo());
		Wait(0.3f);
		Assert.Equal(105, Get<ScoreNumber>("Score").number);
		Assert.Equal(5, Get<ScoreUpdateNumber>("Score Update").number);
		Assert.Equal(1f, Get<ScoreUpdateNumber>("Score Update").alpha);
		Assert.Equal(1f, Get<ScoreText>("Score Text").alpha);
		Assert.Equal(1f, Get<XPText>("XP Text").alpha);
		Wait(1.2f);
		Assert.Equal(0f, Get<XPText>("XP Text").alpha);
		// After the results scene loads, neither display remains in Master2D's private static
		// subscriber list.
		Application.LoadLevel(Scenes.Result);
		Wait(0.1f);
		var subscribers = (List<MonoBehaviour>)typeof(Master2D).GetField("subscribers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.DoesNotContain(subscribers, s => s is ScoreText || s is XPText);
	}

	[Fact]
	public void TimeScaleIsTheLowestModifierAndChannelVolumeTheLowestFade() {
		Level(0.1f);
		var a = Get<IntroPhase>("IntroPhase");
		var b = Get<VictoryPhase>("VictoryPhase");
		Seen.Clear();
		// The time scale is the lowest active modifier: 0.5 and 0.2 give 0.2, removing 0.2 leaves
		// 0.5, and removing both gives 1.
		TimeManager.AddTimeModifier(a, 0.5f);
		TimeManager.AddTimeModifier(b, 0.2f);
		Assert.Equal(0.2f, Time.timeScale);
		TimeManager.RemoveTimeModifier(b);
		Assert.Equal(0.5f, Time.timeScale);
		TimeManager.RemoveTimeModifier(a);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains(GameEventType.TimeScaleChange, Seen);
		// A requested slow-motion scale of 9 yields a time scale of 5.
		var slow = GameObject.Find("Debugging").GetComponent<DebugSlowMotion>();
		slow.timeScale = 9;
		slow.enabled = true;
		Wait(0.1f);
		Assert.Equal(5f, Time.timeScale);
		slow.enabled = false;
		TimeManager.RemoveTimeModifier(slow);

		// InitChannelMap is private and static; invoking it builds the channel map before the
		// music channel is fetched.
		typeof(Channel).GetMethod("InitChannelMap", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		Channel music = Channel.GetChannel(Channel.Identifier.MUSIC);
		var heard = new List<float>();
		System.Action<float> listener = v => heard.Add(v);
		music.SubscribeToVolumeChanges(listener);
		// Volume is the lowest modifier: 0.8 and 0.3 give 0.3, and fading a to 0 over 1 s brings
		// it to 0.
		music.AddVolumeModifier(a, 0.8f);
		music.AddVolumeModifier(b, 0.3f);
		Assert.Equal(0.3f, music.GetVolume());
		music.FadeVolume(a, 0f, 1f);
		Wait(1.1f);
		Assert.Equal(0f, music.GetVolume());
		music.RemoveVolumeModifier(a);
		music.RemoveVolumeModifier(b);
		music.UnsubscribeToVolumeChanges(listener);
		// With both modifiers removed the volume is 1 again; the listener first heard 0.8 and then
		// 0.3, and more than four changes in all as the fade stepped.
		Assert.Equal(1f, music.GetVolume());
		Assert.Equal(new[] { 0.8f, 0.3f }, heard.Take(2));
		Assert.True(heard.Count > 4);
	}

	[Fact]
	public void TeleporterCyclesCheckpointsAndMapTogglesWhenTheDebugFileAllows() {
		// Level is not used here, because the page URL must be set before the level loads.
		Program.Start();
		Wait(0.3f);
		// A temp page folder gets a debug file enabling teleport and the map, with the
		// repository's graphics settings copied beside it.
		string dir = Path.Combine(Path.GetTempPath(), "leveltests-page");
		Directory.CreateDirectory(Path.Combine(dir, "external", "settings"));
		File.WriteAllText(Path.Combine(dir, "debug.json.txt"), "{\"teleport\": true, \"showMap\": true}");
		File.Copy(Path.Combine(Program.RepoDir(), "web", "external", "settings", "gfxSettings.json.txt"),
			Path.Combine(dir, "external", "settings", "gfxSettings.json.txt"), true);
		// The game's absolute URL points into this folder, so its settings are read from there.
		Application.Host_absoluteURL = "file://" + dir + "/game.unity3d";
		RespawnManager.Reset();
		Application.LoadLevel(Scenes.Level);
		Wait(4);
		var map = GameObject.Find("Debugging").GetComponent<OverviewDebugger>();
		Assert.False(map.enabled);
		// Tab moves to x 8 and then 64, Shift+Tab (the i == 2 step) goes back to 8, B goes to 94,
		// and M turns the map on.
		float[] expected = { 8, 64, 8, 94 };
		KeyCode[] keys = { KeyCode.Tab, KeyCode.Tab, KeyCode.Tab, KeyCode.B, KeyCode.M };
		for (int i = 0; i < keys.Length; i++) {
			Input.Host_SetKey(KeyCode.LeftShift, i == 2);
			Input.Host_SetKey(keys[i], true);
			Host.Frame();
			Input.Host_SetKey(keys[i], false);
			Input.Host_SetKey(KeyCode.LeftShift, false);
			Wait(0.1f);
			if (i < 4) Assert.Equal(expected[i], Player.transform.position.x, 2);
		}
		Assert.True(map.enabled);
		var wave = Get<AttackWave>("Wave_1");
		// Once the wave's prefab is on the player's side, the debugger zeroes its spawning: no
		// start or extra spawns and a top-up threshold of -1.
		wave.combatantPrefab.faction = CombatFaction.player;
		GameObject.Find("Debugging").GetComponent<DebuggingPreventAlliesSpawning>().enabled = true;
		Wait(0.1f);
		Assert.Equal(new[] { 0, 0, -1 }, new[] { wave.spawnAtStart, wave.extrasToSpawn, wave.spawnExtrasWhenLessThan });
	}

	[Fact]
	public void TriggeredPegaModeSwitchesToTheOtherMode() {
		Level();
		var toggle = (TogglePegasusMode)Object.FindObjectOfType(typeof(TogglePegasusMode));
		// The event is added to the toggle's object and pointed at the existing toggle; each
		// Trigger flips ground mode to pega mode and back.
		var evt = GameObject.Find("PegasusToggle").AddComponent<TriggeredPegaMode>();
		evt.togglePega = toggle;
		evt.Trigger();
		Wait(0.5f);
		Assert.Equal(TogglePegasusMode.GamePlayMode.pegaMode, toggle.GetMode());
		evt.Trigger();
		Wait(0.5f);
		Assert.Equal(TogglePegasusMode.GamePlayMode.groundMode, toggle.GetMode());
	}
}

/// <summary>
/// Counts calls to Pause for the platform test.
/// </summary>
public class PauseCounter : MonoBehaviour {
	public int count;
	void Pause() { count++; }
}
