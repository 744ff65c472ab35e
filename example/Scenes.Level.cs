// The level scene: its ground, phases, waves, triggers, checkpoints, doors, platforms and coins (the level-flow part).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// "2. Level" along +x: west of the start a ledge, a slide and a pit; the start, coins, a welcome volume, checkpoint 0 with its
	/// fire door, a moving platform, the combat part's pickups and foes, door A (to door B, or on foot past the player part's props
	/// to the ledge), checkpoint 1 with its fire door, the wave arena behind a barrier, the Minotaur arena. Volumes and pickups sit
	/// on the layer only the player touches.
	/// </summary>
	public static void LevelScene() {
		Layers();
		Box("Ground", null, new Vector3(45, -0.5f, 0), new Vector3(150, 1, 40), GroundLayer, TerrainTag);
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
		// Each load's hero stands a frame at the spawner before RespawnManager places it, so the spawner is outside "Level Start".
		PlayerSpawner(new Vector3(-1.5f, 0, 0));
		var respawn = Obj("RespawnManager").AddComponent<RespawnManager>();
		respawn.surfaceLayers = 1 << GroundLayer;
		respawn.initialStartPosition = Point("Start", respawn.transform, Vector3.zero);
		PlayerPieces();
		LevelPhases(navBlock);
		Coins(new Vector3(3, 0.5f, 0), new Vector3(4, 0.5f, 0), new Vector3(9.5f, 0.5f, 0), new Vector3(66, 0.5f, 0));
		WelcomeVolume(new Vector3(6, 1, 0));
		Checkpoint(0, new Vector3(8, 0, 0)).fireDoor = FireDoor("Fire Door 0", new Vector3(7, 0, 0));
		Platform(new Vector3(11, -0.2f, 0), new Vector3(14, -0.2f, 0));
		Destructable urn = Breakable(new Vector3(1.5f, 0, 0));
		urn.name = "Urn";
		urn.transform.rotation = Quaternion.Euler(0, 90, 0);
		GameObject drop = Host.Prefab(HealthPickupAt(Vector3.zero).gameObject);
		((PickupManager)Object.FindObjectOfType(typeof(PickupManager))).pickupPrefabs = new[] { drop };
		// Pickups, like the coins and volumes, touch only the player.
		foreach (Component p in new Component[] { drop.transform, HealthPickupAt(new Vector3(15.5f, 0, 0)), ManaPickupAt(new Vector3(16.2f, 0, 0)),
				AmmoPickupAt(new Vector3(16.9f, 0, 0)) })
			p.gameObject.layer = PlayerTriggerLayer;
		RagdollCleanUp(TargetFoe(new Vector3(18.3f, 0, 0), "TargetFoe1"));
		TargetFoe(new Vector3(19, 0, 1.5f), "TargetFoe2");
		Swinger(new Vector3(22.5f, 0, 0), "Swinger");
		DoorTrigger a = Door("Door A", new Vector3(20, 0, 0)), b = Door("Door B", new Vector3(62, 0, 0));
		a.connectedDoor = b;
		b.connectedDoor = a;
		Checkpoint(1, new Vector3(64, 0, 0)).fireDoor = FireDoor("Fire Door 1", new Vector3(63, 0, 0));
		var cam = Volume("CamSwitch", new Vector3(68, 1, 0), new Vector3(2, 3, 10)).AddComponent<TriggeredCamSwitcher>();
		cam.switchTo = Spot("CamSwitchSpot", new Vector3(68, 6, -10), new Vector3(72, 1, 0));
		cam.duration = 0.5f;
		PlayableAreas();
		DebugHelpers();
		CameraProps();
		LevelMetrics();
		HeroProps(new Vector3(-2, 0, 3));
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

	/// <summary>A trigger volume centred at `at`, on the layer only the player touches.</summary>
	static GameObject Volume(string name, Vector3 at, Vector3 size, Transform parent = null) {
		GameObject go = Obj(name, parent);
		go.layer = PlayerTriggerLayer;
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

	/// <summary>
	/// The player part's pieces. West of the start: a ledge, a slide down from it and a deadly pit at its foot. East of door A,
	/// on foot: the urn, the crushers' trigger, a crumbling block, a fireball cutscene with a rock pile blasted apart, a Moveable
	/// block sliding in and out of the path (a side wall; it ragdolls a hero it pushes), a low ceiling (crouch under it) and a
	/// crusher (it squashes a hero under it), a frozen camera over them, then the ledge before door B (a deadly drop from it).
	/// </summary>
	static void PlayerPieces() {
		Box("Ledge West", null, new Vector3(-10, 1.5f, 0), new Vector3(8, 3, 10), GroundLayer, TerrainTag);
		Box("Slope", null, new Vector3(-18.1f, 1.2f, 0), new Vector3(9, 0.5f, 10), GroundLayer, SlideTag).transform.rotation = Quaternion.Euler(0, 0, 20);
		GameObject pit = Volume("Pit", new Vector3(-26, 1, 0), new Vector3(3, 2, 10));
		pit.layer = 0; // the pit kills whatever falls in
		pit.AddComponent<TriggeredDeath>();
		Box("Wall West", null, new Vector3(-30, 2, 0), new Vector3(1, 4, 10), GroundLayer, TerrainTag);
		Villager(new Vector3(-2, 0, 0), new Vector3(-5, 0, 0));
		Breakable(new Vector3(26, 0, 0));
		SimpleTrigger t = AnimationTrigger(new Vector3(24, 1, 0), new Vector3(1, 3, 10));
		ScriptedBlock("Crusher B", new Vector3(29, 0, 4), t, 2f, "crushers");
		ScriptedBlock("Crusher A", new Vector3(27, 0, 4), t, 0.5f, "crushers");
		CrumblingBlock(new Vector3(30, 1, 0));
		FireballCutscene(new Vector3(33, 1, 0), new Vector3(41, 10, 0), new Vector3(37, 0, -2));
		Mover("Moveable Block", new Vector3(37, 1, -1.4f), new Vector3(37, 1, 0), new Vector3(1, 2, 1));
		Box("Low Ceiling", null, new Vector3(41, 1.8f, 0), new Vector3(2, 1, 10), PlatformLayer, "Moveable").AddComponent<Rigidbody>().isKinematic = true;
		Mover("Crusher", new Vector3(45, 1.85f, 0), new Vector3(45, 1.4f, 0), new Vector3(2, 1, 4));
		var cam = Volume("FrozenCamSwitch", new Vector3(43, 1, 0), new Vector3(6, 3, 10)).AddComponent<TriggeredCamSwitcher>();
		cam.switchTo = Obj("FrozenCam").AddComponent<FrozenCam>();
		cam.switchTo.transform.position = new Vector3(43, 2.5f, 9);
		cam.switchTo.transform.rotation = Quaternion.LookRotation(new Vector3(0, -0.1f, -1));
		cam.duration = 0.5f;
		Box("Ledge", null, new Vector3(57, 1.5f, 0), new Vector3(4, 3, 10), GroundLayer, TerrainTag);
	}

	/// <summary>A moving platform carrying `platform` between two points.</summary>
	static void Carrier(string name, Vector3 from, Vector3 to, Transform platform, float moveDuration, float pauseDuration) {
		GameObject root = Obj(name);
		var mp = root.AddComponent<MovingPlatform>();
		mp.startPoint = Point("Start", root.transform, from).gameObject.AddComponent<MovingPlatformPoint>();
		mp.targetPoint = Point("Target", root.transform, to).gameObject.AddComponent<MovingPlatformPoint>();
		platform.parent = root.transform;
		mp.platform = platform;
		mp.moveDuration = moveDuration;
		mp.pauseDuration = pauseDuration;
	}

	/// <summary>A Moveable box (layer Platform) carried between two points: 1 s moves, 2 s pauses.</summary>
	static void Mover(string name, Vector3 from, Vector3 to, Vector3 size) {
		GameObject box = Box(name, null, from, size, PlatformLayer, "Moveable");
		box.AddComponent<Rigidbody>().isKinematic = true;
		Mesh(box);
		Carrier(name + " Mover", from, to, box.transform, 1, 2);
	}

	/// <summary>A villager walking to and fro (carried like a platform), its clips following its speed (CharacterMovementAnimation).</summary>
	static void Villager(Vector3 from, Vector3 to) {
		GameObject npc = Obj("Villager");
		var ground = npc.AddComponent<SimpleGroundedChecker>();
		ground.connectedTransform = npc.transform;
		ground.raycastLayers = 1 << GroundLayer;
		GameObject model = Obj("Model", npc.transform);
		var anim = model.AddComponent<Animation>();
		foreach (string c in new[] { "Idle", "Walk", "Run", "JumpUp", "Fall" }) Clip(anim, c, 1, WrapMode.Loop);
		Mesh(Obj("Body", model.transform));
		var m = npc.AddComponent<CharacterMovementAnimation>();
		m.idleAnimation = "Idle"; m.walkAnimation = "Walk"; m.runAnimation = "Run"; m.jumpUp = "JumpUp"; m.fallDown = "Fall";
		npc.transform.position = from;
		Carrier("Villager Path", from, to, npc.transform, 3, 2);
	}

	/// <summary>
	/// A volume that takes the hero's input and the pega toggle, blasts a rock pile apart and starts a phase whose wave drops one
	/// cutscene fireball from `from` to `impact` (the camera crosses to a spot on the impact; the impact hands control back).
	/// </summary>
	static void FireballCutscene(Vector3 at, Vector3 from, Vector3 impact) {
		GameObject go = Volume("Fireball Volume", at, new Vector3(1, 3, 40));
		var phase = Obj("FireballPhase", go.transform).AddComponent<AttackPhase>();
		CutsceneFireball fireball = CutsceneFireball(impact);
		Host.Prefab(fireball.gameObject).transform.rotation = Quaternion.LookRotation(impact - from);
		fireball.gameObject.AddComponent<Combatant>().faction = CombatFaction.enemy;
		var flight = fireball.gameObject.AddComponent<Projectile>();
		flight.speed = 4;
		flight.dropRate = 0;
		flight.linecastMask = 1 << GroundLayer;
		phase.wavesToStart.Add(Wave("FireballWave", go.transform, fireball.GetComponent<Combatant>(), from));
		var start = Evt<TriggerStartLevelPhase>(go);
		start.phaseToStart = phase;
		var noInput = Evt<TriggeredPlayerBroadcast>(go);
		noInput.message = "DisableInput";
		GameObject rocks = Obj("Rocks");
		rocks.transform.position = impact + Vector3.back;
		for (int i = 0; i < 3; i++) {
			GameObject rock = Bone("Rock" + i, rocks.transform, new Vector3(i * 0.6f - 0.6f, 0.2f, 0));
			rock.AddComponent<BoxCollider>().size = Vector3.one * 0.4f;
			rock.AddComponent<Rigidbody>();
			rock.layer = RagdollLayer;
		}
		var blast = rocks.AddComponent<TriggeredAddExplodeForce>();
		blast.explodeForce = 1000;
		blast.explodePos = Point("Blast", rocks.transform, impact + Vector3.back + Vector3.down * 0.5f);
		go.AddComponent<TriggeredEventsTrigger>().eventsToTrigger = new TriggeredEvent[] { noInput, Evt<TriggeredDisallowPlayerInput>(go), start, blast };
	}

	/// <summary>
	/// A checkpoint's fire door across the path: open until the checkpoint's CloseOff holds its "Down" clip (a respawn there),
	/// then shut (FireDoorPose stands in for the clip's art), so the way back to the coins and checkpoints behind stays closed.
	/// </summary>
	static MovableBlockCloser FireDoor(string name, Vector3 at) {
		GameObject go = Box(name, null, at + Vector3.up * 1.5f, new Vector3(0.4f, 3, 10), GroundLayer);
		go.GetComponent<Collider>().enabled = false;
		var anim = Obj("Model", go.transform).AddComponent<Animation>();
		Clip(anim, "Down", 1f, WrapMode.ClampForever);
		go.AddComponent<FireDoorPose>().anim = anim;
		return go.AddComponent<MovableBlockCloser>();
	}

	/// <summary>Level readouts beside the HUD: score/XP labels, XP number, the door hint, the overview map's rects, a Restart button (back to the last checkpoint).</summary>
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
		El(hud, "HUD_RESTART", 800, 20, 120, 32);
		El(hud, "HUD_RESTART_TEXT", 810, 24, 100, 24);
		var restart = Button<TriggerGameEventButton>(hud, "Restart", "HUD_RESTART", "hud_restart", HudLayer, 1);
		restart.elemText = "HUD_RESTART_TEXT";
		restart.eventToTrigger = GameEventType.CleanupPlayer;
		restart.leftTexture = restart.leftTextureHover = Tex("button_left", 16, 32);
		restart.rightTexture = restart.rightTextureHover = Tex("button_right", 16, 32);
		var notifier = hud.AddComponent<DoorNotifier>();
		notifier.baseElement = "DOOR_HINT";
		notifier.hudElements = new HUDElement[] { hint };
	}

	/// <summary>
	/// Exploration (its fade-in) then the intro pan (started from the start volume) -> (arena volume) waves -> Minotaur -> victory
	/// (which ends the remaining foes and runs the final cutscene to the results); a volume further in starts the boss entrances;
	/// the sky phase starts with Pegasus mode.
	/// </summary>
	static void LevelPhases(BlockNavMeshPolygon navBlock) {
		GameObject phases = Obj("Phases");
		var intro = Obj("IntroPhase", phases.transform).AddComponent<IntroPhase>();
		intro.panSequence = PanSequence("Intro Pan", new Vector3(0, 1, 0), 1.5f, new Vector3(10, 8, -15), new Vector3(4, 4, -10));
		var explore = Obj("ExplorationPhase", phases.transform).AddComponent<ExplorationPhase>();
		explore._running = true;
		explore.hudLayersToShow = new[] { HudLayer, ControlsLayer };
		explore.hudLayersToHide = new string[0];
		// The hero starts in this volume: the pega toggle is disallowed and, once exploration's fade-in holds the cutscene, the
		// intro is started (it waits for the fade to end).
		GameObject startVol = Volume("Level Start", new Vector3(0, 1, 0), new Vector3(1, 3, 40));
		var startIntro = Evt<TriggerStartLevelPhase>(startVol);
		startIntro.phaseToStart = intro;
		var afterFade = Evt<TriggerEventsOnTimer>(startVol);
		afterFade.triggerTime = 0.1f;
		afterFade.eventsToTrigger = new List<TriggeredEvent> { startIntro };
		startVol.AddComponent<TriggeredEventsTrigger>().eventsToTrigger = new TriggeredEvent[] { Evt<TriggeredDisallowPlayerInput>(startVol), afterFade };
		var attack = Obj("AttackPhase", phases.transform).AddComponent<AttackPhase>();
		var minotaur = Obj("MinotaurPhase", phases.transform).AddComponent<MinotaurPhase>();
		var victory = Obj("VictoryPhase", phases.transform).AddComponent<VictoryPhase>();
		var sky = Obj("SkyPhase", phases.transform).AddComponent<AttackPhase>();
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
		onDone.eventsToTrigger = new TriggeredEvent[] { barriers, Evt<TriggeredAllowPlayerInput>(onDone.gameObject) };
		GameObject floor = Volume("Arena Floor", new Vector3(75, 1, 0), new Vector3(1, 3, 40), arena.transform);
		var onEnter = floor.AddComponent<TriggerEnterEvent>();
		onEnter.wavesToMonitor.Add(wave);
		onEnter.eventsToTrigger = new TriggeredEvent[] { Evt<TriggeredDisallowPlayerInput>(floor) };
		var bosses = Obj("BossPhase", phases.transform).AddComponent<AttackPhase>();
		bosses.wavesToStart.Add(Wave("ChimeraBossWave", arena.transform, ChimeraEntrance(Vector3.zero, true).combatant, new Vector3(90, 0, 6)));
		bosses.wavesToStart.Add(Wave("CyclopsWave", arena.transform, Cyclops(Vector3.zero, true).combatant, new Vector3(90, 0, -6)));
		Volume("Boss Entry", new Vector3(86.5f, 1, 0), new Vector3(1, 3, 40)).AddComponent<TriggerLevelPhase>().phasesToStart.Add(bosses);
		var unblock = Obj("UnblockNav", arena.transform).AddComponent<AWE_UnblockPolygonsOnPhaseComplete>();
		unblock.wavesToMonitor.Add(wave);
		unblock.polyBlockersToRemove = new[] { navBlock };
		attack.waveEventsToStart.AddRange(new AttackWaveEvent[] { goal, onStart, onDone, calm, firstKill, unblock, onEnter });

		minotaur.hudLayersToShow = new[] { HudLayer };
		minotaur.hudLayersToHide = new string[0];
		minotaur.cameraScript = Spot("MinotaurSpot", new Vector3(96, 4, -8), new Vector3(100, 1, 0));
		GameObject noteVol = Volume("Minotaur Notification", new Vector3(92, 1, 0), new Vector3(1, 3, 40));
		noteVol.AddComponent<TriggeredNotification>().screens = new[] { new NotificiationInfo("hud_minotaur", 2) };
		minotaur.notificationTrigger = noteVol.GetComponent<Collider>();
		victory.hudLayersToHide = new[] { HudLayer, ControlsLayer };
		victory.cameraScript = Spot("VictorySpot", new Vector3(100, 2, 6), new Vector3(100, 1, 0));
		victory.waitTime = 1f;
		var final = Evt<TriggeredFinalCutscene>(victory.gameObject);
		final.startPos = Point("FinalStart", victory.transform, new Vector3(100, 0, 0));
		final.finalPos = Point("FinalEnd", victory.transform, new Vector3(102, 0, 0));
		victory.triggersOnStart = new List<TriggeredEvent> { Evt<TriggeredKillAllRemaining>(victory.gameObject), final };
		GameObject minotaurGo = Minotaur(new Vector3(100, 0, 0));
		var stuckSound = minotaurGo.AddComponent<StuckSound>();
		stuckSound.stuckAction = minotaurGo.GetComponent<AI_A_GetStuck>();
		stuckSound.stuckImpactSound = SoundAsset("MinotaurStuckImpact", 1f);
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

/// <summary>
/// The host's stand-in for a fire door's art: its "Down" clip lowers the door into the path. The door's collider closes the way
/// while that clip's state is on (a checkpoint's CloseOff holds it there).
/// </summary>
public class FireDoorPose : MonoBehaviour {
	public Animation anim;

	void LateUpdate() { collider.enabled = anim["Down"].enabled; }
}
