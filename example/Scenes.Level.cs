// The level scene: its ground, phases, waves, triggers, checkpoints, doors, platforms and coins (the level-flow part).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// "2. Level" along +x: start, coins, a welcome volume, checkpoint 0, a moving platform, the combat part's pickups and foes,
	/// door A (to door B past the player part's props and ledge), checkpoint 1, the wave arena behind a barrier, the Minotaur arena.
	/// </summary>
	public static void LevelScene() {
		Layers();
		Box("Ground", null, new Vector3(50, -0.5f, 0), new Vector3(140, 1, 40), GroundLayer, TerrainTag);
		Obj("ActionAxis", null, "ActionAxis").AddComponent<ActionAxis>();
		GameObject gm = Obj("GameManager", null, "GameManager");
		gm.AddComponent<GameEvents>();
		gm.AddComponent<Scoring>();
		gm.AddComponent<BloodManager>();
		gm.AddComponent<GameEventLog>();
		Obj("TimeManager").AddComponent<TimeManager>();
		foreach (System.Type t in new[] { typeof(CutsceneManager), typeof(CombatantRegistration), typeof(FireTargetRegistration),
				typeof(AI_MeleeCombatControl), typeof(AnimationSyncGroup), typeof(ChimeraControl), typeof(PickupManager) })
			Obj(t.Name, null, t.Name).AddComponent(t);
		CameraSystem();
		BlockNavMeshPolygon navBlock = EnemyPieces();
		GameObject hud = Hud();
		LevelHud(hud);
		PlayerSpawner(Vector3.zero);
		var respawn = Obj("RespawnManager").AddComponent<RespawnManager>();
		respawn.surfaceLayers = 1 << GroundLayer;
		respawn.initialStartPosition = Point("Start", respawn.transform, Vector3.zero);
		MovableBlockCloser fireDoor = PlayerPieces();
		LevelPhases(navBlock);
		Coins(new Vector3(3, 0.5f, 0), new Vector3(4, 0.5f, 0), new Vector3(9.5f, 0.5f, 0), new Vector3(66, 0.5f, 0));
		WelcomeVolume(new Vector3(6, 1, 0));
		Checkpoint(0, new Vector3(8, 0, 0));
		Volume("Pit", new Vector3(10, 1, -12), new Vector3(4, 2, 4)).AddComponent<TriggeredDeath>();
		Platform(new Vector3(11, -0.2f, 0), new Vector3(14, -0.2f, 0));
		Destructable urn = Breakable(new Vector3(1.5f, 0, 0));
		urn.name = "Urn";
		urn.transform.rotation = Quaternion.Euler(0, 90, 0);
		((PickupManager)Object.FindObjectOfType(typeof(PickupManager))).pickupPrefabs = new[] { Host.Prefab(HealthPickupAt(Vector3.zero).gameObject) };
		HealthPickupAt(new Vector3(15.5f, 0, 0));
		ManaPickupAt(new Vector3(16.2f, 0, 0));
		AmmoPickupAt(new Vector3(16.9f, 0, 0));
		TargetFoe(new Vector3(18.3f, 0, 0), "TargetFoe1");
		TargetFoe(new Vector3(19, 0, 1.5f), "TargetFoe2");
		Swinger(new Vector3(22.5f, 0, 0), "Swinger");
		DoorTrigger a = Door("Door A", new Vector3(20, 0, 0)), b = Door("Door B", new Vector3(62, 0, 0));
		a.connectedDoor = b;
		b.connectedDoor = a;
		Checkpoint(1, new Vector3(64, 0, 0)).fireDoor = fireDoor;
		var cam = Volume("CamSwitch", new Vector3(68, 1, 0), new Vector3(2, 3, 10)).AddComponent<TriggeredCamSwitcher>();
		cam.switchTo = Spot("CamSwitchSpot", new Vector3(68, 6, -10), new Vector3(72, 1, 0));
		cam.duration = 0.5f;
		PlayableAreas();
		DebugHelpers();
		CameraProps();
		LevelMetrics();
	}

	static Transform Point(string name, Transform parent, Vector3 at) {
		GameObject go = Obj(name, parent);
		go.transform.position = at;
		return go.transform;
	}

	/// <summary>A solid box (BoxCollider) centred at `at`.</summary>
	static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, int layer, string tag = null) {
		GameObject go = Obj(name, parent, tag);
		go.transform.position = at;
		go.AddComponent<BoxCollider>().size = size;
		go.layer = layer;
		return go;
	}

	/// <summary>A trigger volume centred at `at`.</summary>
	static GameObject Volume(string name, Vector3 at, Vector3 size, Transform parent = null) {
		GameObject go = Obj(name, parent);
		go.transform.position = at;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		return go;
	}

	static CameraFixedSpot Spot(string name, Vector3 at, Vector3 lookAt) {
		var spot = Obj(name).AddComponent<CameraFixedSpot>();
		spot.transform.position = at;
		spot.targetPosition = lookAt;
		spot.forceWorldUp = true;
		return spot;
	}

	static T Evt<T>(GameObject on) where T : TriggeredEvent { return on.AddComponent<T>(); }

	/// <summary>The player part's test pieces: a slide slope, a low ceiling and a Moveable box (skipped by doors A-B).</summary>
	static MovableBlockCloser PlayerPieces() {
		GameObject slope = Box("Slope", null, new Vector3(35, 1.6f, 0), new Vector3(10.7f, 0.5f, 10), GroundLayer, SlideTag);
		slope.transform.rotation = Quaternion.Euler(0, 0, 20);
		Box("Low Ceiling", null, new Vector3(46, 1.8f, 0), new Vector3(2, 1, 10), PlatformLayer, "Moveable").AddComponent<Rigidbody>().isKinematic = true;
		Box("Moveable Box", null, new Vector3(52, 1, -1), new Vector3(1, 2, 1), PlatformLayer, "Moveable").AddComponent<Rigidbody>().isKinematic = true;
		Box("Ledge", null, new Vector3(57, 1.5f, 0), new Vector3(4, 3, 10), GroundLayer, TerrainTag);
		Box("Ledge West", null, new Vector3(-10, 1.5f, 0), new Vector3(8, 3, 10), GroundLayer, TerrainTag);
		Breakable(new Vector3(26, 0, 0));
		CrumblingBlock(new Vector3(30, 1, -2));
		SimpleTrigger t = AnimationTrigger(new Vector3(24, 1, 0), new Vector3(1, 3, 10));
		ScriptedBlock("Crusher B", new Vector3(29, 0, 4), t, 2f, "crushers");
		return ScriptedBlock("Crusher A", new Vector3(27, 0, 4), t, 0.5f, "crushers");
	}

	/// <summary>Level readouts beside the HUD: score/XP labels, XP number, the door hint, the overview map's rects.</summary>
	static void LevelHud(GameObject hud) {
		El(hud, "HUD_SCORE_TEXT", 90, 52, 100, 20);
		El(hud, "HUD_XP", 200, 52, 60, 20);
		El(hud, "HUD_XP_TEXT", 260, 52, 60, 20);
		El(hud, "DOOR_HINT", 0, 0, 120, 30);
		El(hud, "MAP_AREA", 700, 380, 240, 160);
		El(hud, "MAP_PLAYER", 0, 0, 8, 8);
		foreach (HUDText t in new HUDText[] { Obj("Score Text", hud.transform).AddComponent<ScoreText>(), Obj("XP Text", hud.transform).AddComponent<XPText>() }) {
			t.element2D = t is XPText ? "HUD_XP_TEXT" : "HUD_SCORE_TEXT";
			t.startText = t is XPText ? "hud_xp" : "hud_score";
			t.layer = HudLayer;
		}
		var xp = Obj("XP", hud.transform).AddComponent<XPNumber>();
		xp.element2D = "HUD_XP";
		xp.layer = HudLayer;
		xp.fontSheet = Tex("digits", 256, 256);
		var hint = Obj("Door Hint", hud.transform).AddComponent<HUDTexture>();
		hint.elementName = "DOOR_HINT";
		hint._texture = Tex("door_hint", 120, 30);
		hint.layer = HudLayer;
		var notifier = hud.AddComponent<DoorNotifier>();
		notifier.baseElement = "DOOR_HINT";
		notifier.hudElements = new HUDElement[] { hint };
	}

	/// <summary>Intro pan -> exploration -> (arena volume) waves -> Minotaur -> victory; a volume further in starts the boss entrances; the sky phase starts with Pegasus mode.</summary>
	static void LevelPhases(BlockNavMeshPolygon navBlock) {
		GameObject phases = Obj("Phases");
		var intro = Obj("IntroPhase", phases.transform).AddComponent<IntroPhase>();
		intro._running = true;
		intro.panSequence = PanSequence("Intro Pan", new Vector3(0, 1, 0), 1.5f, new Vector3(10, 8, -15), new Vector3(4, 4, -10));
		var explore = Obj("ExplorationPhase", phases.transform).AddComponent<ExplorationPhase>();
		explore.hudLayersToShow = new[] { HudLayer, ControlsLayer };
		explore.hudLayersToHide = new string[0];
		var attack = Obj("AttackPhase", phases.transform).AddComponent<AttackPhase>();
		var minotaur = Obj("MinotaurPhase", phases.transform).AddComponent<MinotaurPhase>();
		var victory = Obj("VictoryPhase", phases.transform).AddComponent<VictoryPhase>();
		var sky = Obj("SkyPhase", phases.transform).AddComponent<AttackPhase>();
		intro.unlocks = new List<LevelPhase> { explore };
		attack.unlocks = new List<LevelPhase> { minotaur };
		minotaur.unlocks = new List<LevelPhase> { victory, Obj("LevelCompletePhase", phases.transform).AddComponent<LevelCompletePhase>() };
		minotaur.deactivates = new List<LevelPhase> { sky };
		var endExplore = Evt<TriggeredCompleteLevelPhase>(attack.gameObject);
		endExplore.phaseToComplete = explore;
		attack.triggersOnStart = new List<TriggeredEvent> { endExplore };

		var entry = Volume("Arena Entry", new Vector3(72, 1, 0), new Vector3(1, 3, 40)).AddComponent<TriggerLevelPhase>();
		entry.phasesToStart.Add(attack);
		entry.playSoundOnTrigger = true;
		entry.triggerSound = SoundAsset("ArenaHorn");
		GameObject arena = Obj("Wave Arena");
		var wave = Obj("Wave_1", arena.transform).AddComponent<AttackWave>();
		wave.combatantPrefab = MeleeEnemyPrefab().GetComponentInChildren<Combatant>();
		wave.spawnAtStart = 2;
		wave.spawnExtrasWhenLessThan = 1;
		wave.extrasToSpawn = 1;
		var group = Obj("SpawnGroup", arena.transform).AddComponent<NewSpawnGroup>();
		group.spawnPoints = new[] { Point("SP1", group.transform, new Vector3(78, 0, 0)), Point("SP2", group.transform, new Vector3(81, 0, 0)),
			Point("SP3", group.transform, new Vector3(84, 0, 0)) };
		foreach (Transform sp in group.spawnPoints) sp.rotation = Quaternion.LookRotation(Vector3.left);
		wave.spawnFirstBatchFrom = wave.spawnExtrasFrom = group;
		wave.flock = arena.AddComponent<FlockCreator>();
		attack.wavesToStart.Add(wave);
		var goal = Obj("Goal", arena.transform).AddComponent<AWE_CompletePhaseWhenKilled>();
		goal.wavesToMonitor.Add(wave);
		goal.killsToComplete = 2;
		goal.levelPhaseToComplete = attack;
		var onStart = Obj("OnWaveStart", arena.transform).AddComponent<AWE_TriggerEventsWhenActivated>();
		onStart.wavesToMonitor.Add(wave);
		var note = Evt<TriggeredNotificationWave>(onStart.gameObject);
		note.screens = new[] { new NotificiationInfo("hud_wave", 2) };
		var music = Evt<TriggeredPlayMusic>(onStart.gameObject);
		music.asset = SoundAsset("BattleMusic", 30, Channel.Identifier.MUSIC, 0.8f);
		onStart.eventsToTrigger = new TriggeredEvent[] { note, music };
		var firstKill = Obj("OnFirstKill", arena.transform).AddComponent<AWE_TriggerEventsWhenNumberKilled>();
		firstKill.wavesToMonitor.Add(wave);
		firstKill.killsToComplete = 1;
		var cheer = Evt<TriggeredPlayClip>(firstKill.gameObject);
		cheer.player = firstKill.gameObject.AddComponent<AudioPlayer>();
		cheer.asset = SoundAsset("Cheer");
		firstKill.eventsToTrigger = new TriggeredEvent[] { cheer };
		var onDone = Obj("OnWaveDone", arena.transform).AddComponent<AWE_TriggerEventWhenCompleted>();
		onDone.wavesToMonitor.Add(wave);
		var barriers = Evt<TriggeredDestroyWaveBarriers>(onDone.gameObject);
		barriers.barriersToDestroy = new[] { Box("Wave Barrier", arena.transform, new Vector3(88, 2, 0), new Vector3(1, 4, 40), GroundLayer).AddComponent<WaveBarrier>() };
		var calm = Obj("CalmChimera", arena.transform).AddComponent<AWE_ChangeChimeraAggressiveness>();
		calm.wavesToMonitor.Add(wave);
		attack.wavesToStart.Add(ChimeraWave(arena.transform, new Vector3(76, 3, -10), new Vector3(80, 3, -12)));
		onDone.eventsToTrigger = new TriggeredEvent[] { barriers };
		var bosses = Obj("BossPhase", phases.transform).AddComponent<AttackPhase>();
		bosses.wavesToStart.Add(Wave("ChimeraBossWave", arena.transform, ChimeraEntrance(Vector3.zero, true).combatant, new Vector3(90, 0, 6)));
		bosses.wavesToStart.Add(Wave("CyclopsWave", arena.transform, Cyclops(Vector3.zero, true).combatant, new Vector3(90, 0, -6)));
		Volume("Boss Entry", new Vector3(86.5f, 1, 0), new Vector3(1, 3, 40)).AddComponent<TriggerLevelPhase>().phasesToStart.Add(bosses);
		var unblock = Obj("UnblockNav", arena.transform).AddComponent<AWE_UnblockPolygonsOnPhaseComplete>();
		unblock.wavesToMonitor.Add(wave);
		unblock.polyBlockersToRemove = new[] { navBlock };
		attack.waveEventsToStart.AddRange(new AttackWaveEvent[] { goal, onStart, onDone, calm, firstKill, unblock });

		minotaur.hudLayersToShow = new[] { HudLayer };
		minotaur.hudLayersToHide = new string[0];
		minotaur.cameraScript = Spot("MinotaurSpot", new Vector3(96, 4, -8), new Vector3(100, 1, 0));
		GameObject noteVol = Volume("Minotaur Notification", new Vector3(92, 1, 0), new Vector3(1, 3, 40));
		noteVol.AddComponent<TriggeredNotification>().screens = new[] { new NotificiationInfo("hud_minotaur", 2) };
		minotaur.notificationTrigger = noteVol.GetComponent<Collider>();
		victory.hudLayersToHide = new[] { HudLayer, ControlsLayer };
		victory.cameraScript = Spot("VictorySpot", new Vector3(100, 2, 6), new Vector3(100, 1, 0));
		victory.waitTime = 1f;
		Minotaur(new Vector3(100, 0, 0));
		PegasusRig(new Vector3(-60, 0, 0), sky);
	}

	static void Coins(params Vector3[] at) {
		AudioAsset sound = SoundAsset("CoinPickup");
		for (int i = 0; i < at.Length; i++) {
			GameObject coin = Volume("Coin " + i, at[i], Vector3.one * 0.6f);
			coin.tag = "Coin";
			var c = coin.AddComponent<CoinPickup>();
			c.id = i;
			c.sound = sound;
		}
	}

	/// <summary>The first volume: a notification, the A/V buttons dimmed, level music, the pega toggle allowed after 1 s, a test log, a sound on each entry.</summary>
	static void WelcomeVolume(Vector3 at) {
		GameObject go = Volume("Welcome Volume", at, new Vector3(1, 3, 40));
		var trig = go.AddComponent<TriggeredEventsTrigger>();
		var note = Evt<TriggeredEventNotification>(go);
		note.screens = new[] { new NotificiationInfo("hud_explore", 2) };
		note.displayAfter = 0.5f;
		var fade = Evt<TriggerHudFade>(go);
		fade.targetLayer = ControlsLayer;
		fade.targetAlpha = 0.5f;
		var music = Evt<TriggeredPlayMusic>(go);
		music.asset = SoundAsset("LevelMusic", 30, Channel.Identifier.MUSIC, 0.8f);
		music.mode = PlayMusic.Mode.CROSSFADE;
		var timer = Evt<TriggerEventsOnTimer>(go);
		timer.eventsToTrigger = new List<TriggeredEvent> { Evt<TriggeredAllowPegaToggle>(go) };
		trig.eventsToTrigger = new TriggeredEvent[] { note, fade, music, timer };
		go.AddComponent<TriggerTest>();
		var sound = go.AddComponent<TriggerSound>();
		sound.playSound = SoundAsset("Gong");
	}

	/// <summary>A checkpoint volume with its respawn spot, light effect and spawner hook.</summary>
	static Checkpoint Checkpoint(int order, Vector3 at) {
		GameObject go = Volume("Checkpoint " + order, at + Vector3.up, new Vector3(1, 3, 40));
		go.tag = "Checkpoint";
		var cp = go.AddComponent<Checkpoint>();
		cp.ordering = order;
		cp.respawnPosition = Point("Respawn", go.transform, at);
		var fx = Obj("Effect", go.transform).AddComponent<CheckpointEffect>();
		fx.transform.position = at + Vector3.up * 4;
		fx.surfaceLayers = 1 << GroundLayer;
		fx.fadeDuration = 1;
		fx.light = fx.gameObject.AddComponent<Light>();
		fx.projector = fx.gameObject.AddComponent<Projector>();
		fx.projector.material = new Material(Shader.Find("Projector/Light")) { color = new Color(1, 0.8f, 0.3f, 1) };
		fx.ray = Obj("Ray", fx.transform).AddComponent<MeshRenderer>();
		fx.ray.material = new Material(Shader.Find("Particles/Additive"));
		fx.dustParticles = Obj("Dust", fx.transform).AddComponent<ParticleSystem>();
		cp.checkpointEffect = fx;
		var rt = go.AddComponent<RespawnTrigger>();
		rt.playerSpawner = Object.FindObjectOfType(typeof(PlayerSpawner)) as PlayerSpawner;
		rt.respawnPosition = cp.respawnPosition;
		rt.pickupRespawnGroup = Obj("Pickups " + order, go.transform).AddComponent<PickupRespawnGroup>();
		return cp;
	}

	/// <summary>A slab easing between two points with a rider volume on top.</summary>
	static void Platform(Vector3 from, Vector3 to) {
		GameObject root = Obj("Moving Platform");
		var mp = root.AddComponent<MovingPlatform>();
		mp.startPoint = Point("Start", root.transform, from).gameObject.AddComponent<MovingPlatformPoint>();
		mp.targetPoint = Point("Target", root.transform, to).gameObject.AddComponent<MovingPlatformPoint>();
		GameObject slab = Box("Platform", root.transform, from, new Vector3(2, 0.4f, 3), GroundLayer, TerrainTag);
		slab.AddComponent<Rigidbody>().isKinematic = true;
		Volume("Riders", from + Vector3.up * 1.2f, new Vector3(2, 2, 3), slab.transform).AddComponent<MovingPlatformParenting>();
		mp.platform = slab.transform;
		mp.moveDuration = 2;
		mp.pauseDuration = 1;
	}

	/// <summary>A door: trigger volume, front point on the path, respawn point behind it, floor collider.</summary>
	static DoorTrigger Door(string name, Vector3 front) {
		GameObject go = Volume(name, front + new Vector3(0, 1, 0.5f), new Vector3(2, 3, 2));
		var door = go.AddComponent<DoorTrigger>();
		door.inFrontPosition = Point("Front", go.transform, front + Vector3.up * 0.5f);
		door.respawnPosition = Point("Inside", go.transform, front + Vector3.forward * 2);
		door.floorCollider = Box("Floor", go.transform, front + Vector3.forward * 2, new Vector3(2, 1, 2), GroundLayer);
		door.floorCollider.GetComponent<BoxCollider>().center = Vector3.down * 0.5f;
		door.floorLayer = 1 << GroundLayer;
		return door;
	}

	/// <summary>The Pegasus' flight area: a playable circle over the level, a no-fly circle, the Pegasus as member.</summary>
	static void PlayableAreas() {
		GameObject go = Obj("PlayableAreas", null, "PlayableArea");
		go.AddComponent<PlayableAreaManager>();
		var area = Obj("Sky", go.transform).AddComponent<PlayableArea>();
		area.transform.position = new Vector3(40, 0, 0);
		area.safeRadius = 100;
		area._margin = 10;
		var noFly = Obj("Volcano", go.transform).AddComponent<NonPlayableArea>();
		noFly.transform.position = new Vector3(40, 0, 60);
		noFly.unsafeRadius = 10;
		noFly._margin = 5;
		GameObject.FindWithTag("Pegasus").AddComponent<PlayableAreaMember>();
	}

	/// <summary>The "Debugging" object: wave debugger, teleporter (debug.json.txt "teleport"), overview map ("showMap"), slow motion (off).</summary>
	static void DebugHelpers() {
		GameObject dbg = Obj("Debugging", null, "Debugging");
		dbg.AddComponent<WaveEventDebugger>();
		dbg.AddComponent<Teleporter>().minotaurLocation = Point("MinotaurLocation", dbg.transform, new Vector3(94, 0, 0));
		var map = dbg.AddComponent<OverviewDebugger>();
		map.overviewCamera = Obj("OverviewCamera", dbg.transform).AddComponent<Camera>();
		map.overviewCamera.transform.position = new Vector3(50, 100, 0);
		map.overviewCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		map.overviewTexture = new RenderTexture(240, 160, 16) { name = "Overview" };
		map.overviewCamera.targetTexture = map.overviewTexture;
		map.playerIcon = Tex("map_player", 8, 8);
		map.displayAreaElement = "MAP_AREA";
		map.playerIconElement = "MAP_PLAYER";
		dbg.AddComponent<DebugSlowMotion>().enabled = false;
		dbg.AddComponent<DebuggingPreventAlliesSpawning>().enabled = false;
	}
}

/// <summary>The host's view of the game's state events: a log line each, with the coins, the time scale and the player's place.</summary>
public class GameEventLog : MonoBehaviour {
	public static System.Collections.Generic.List<GameEventType> seen = new System.Collections.Generic.List<GameEventType>();

	void Awake() { GameEvents.gameStateEvent.Subscribe(OnEvent); }

	void OnEvent(GameEventType e) {
		seen.Add(e);
		GameObject player = GameObject.FindWithTag("PlayerCharacter");
		Debug.Log("game event " + e + " at " + Time.time.ToString("0.00") + " (coins " + Scoring.currentCoins + "/" + Scoring.totalCoins + ", time scale "
			+ Time.timeScale + (player != null ? ", " + player.name + " at " + player.transform.position : "") + ")");
	}
}
