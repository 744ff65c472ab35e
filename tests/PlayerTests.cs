/*
 * Drives the player character through simulated frames and checks movement, sliding, crushing,
 * falling, damage protection, character selection, Pegasus flight, clip events, NPC animation,
 * scripted blocks and breakables. Most facts call Arena to build a small scene with ground,
 * managers, a camera system and a spawner, then Find to cache the spawned hero and its components
 * in shared fields. Input is faked through Input.Host_SetAxis and Host_SetKey, time moves with
 * Host.Frame or PlayScript.Frames, and the events list collects game-state events from the latest
 * arena so assertions can read both component state and that log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests {
	/// <summary>
	/// Set by Arena and Find, and refreshed by calling Find again after a respawn, because the
	/// references to the destroyed hero go stale.
	/// </summary>
	GameObject player;
	CharacterMovementRMC rmc;
	CharacterStatus status;
	CameraControl control;
	/// <summary>
	/// Filled by the subscription made in Arena. The event's subscribers are cleared on each Arena
	/// call, but entries already in this list are never removed.
	/// </summary>
	readonly List<GameEventType> events = new List<GameEventType>();

	/// <summary>
	/// Makes an object with a box collider of the given size centred on its position, on the given
	/// layer. The tag defaults to terrain, so plain ground, slopes, platforms and blocks all come
	/// from this one helper.
	/// </summary>
	static GameObject Box(string name, Vector3 at, Vector3 size, int layer, string tag = Scenes.TerrainTag) {
		GameObject g = Scenes.Obj(name, null, tag);
		g.transform.position = at;
		g.AddComponent<BoxCollider>().size = size;
		g.layer = layer;
		return g;
	}

	/// <summary>Ground x -30..70, the axis, camera system and spawner (hero at `at`), plus `more`.</summary>
	void Arena(Vector3 at, System.Action more = null) {
		// Restarting the program, clearing the static selection and dropping old subscribers keeps
		// a second arena in the same fact from inheriting the first one's hero choice or handlers.
		Program.Start();
		CharacterSelection.selectedCharacter = null;
		GameEvents.gameStateEvent.Clear();
		// Everything in the callback makes up the new scene, and the objects from more are created
		// last, after the spawner.
		Host.Build(() => {
			Scenes.Obj("GameManager", null, "GameManager").AddComponent<GameEvents>();
			Scenes.Obj("AnimationSyncGroup", null, "AnimationSyncGroup").AddComponent<AnimationSyncGroup>();
			Scenes.Obj("CombatantRegistration", null, "CombatantRegistration").AddComponent<CombatantRegistration>();
			Scenes.Obj("CutsceneManager", null, "CutsceneManager").AddComponent<CutsceneManager>();
			// The box is centred at x 20 and is 100 wide, so it spans x -30 to 70. It is 1 tall
			// and centred at -0.5, so its top is at y 0.
			Box("Ground", new Vector3(20, -0.5f, 0), new Vector3(100, 1, 10), Scenes.GroundLayer);
			Scenes.Obj("ActionAxis", null, "ActionAxis").AddComponent<ActionAxis>();
			control = Scenes.CameraSystem().GetComponent<CameraControl>();
			Scenes.PlayerSpawner(at);
			if (more != null) more();
		});
		// Subscribing only after the build means the log starts with this arena's frames.
		GameEvents.gameStateEvent.Subscribe(events.Add);
		// The hero must exist by now; otherwise player is null and GetComponent throws.
		Find();
		PlayScript.Frames(0.3f);
	}

	void Find() {
		// Looks the hero up by the PlayerCharacter tag, so it finds whichever character the
		// spawner produced.
		player = GameObject.FindWithTag("PlayerCharacter");
		rmc = player.GetComponent<CharacterMovementRMC>();
		status = player.GetComponent<CharacterStatus>();
	}

	/// <summary>
	/// Reads a named clip state from the first Animation under the hero, which the facts use to
	/// check blend weights and enabled flags.
	/// </summary>
	AnimationState State(string name) { return player.GetComponentInChildren<Animation>()[name]; }

	static void TogglePega() {
		// Holds P for exactly one Host.Frame and then releases it, so the game sees a single
		// press.
		Input.Host_SetKey(KeyCode.P, true);
		Host.Frame();
		Input.Host_SetKey(KeyCode.P, false);
	}

	[Fact]
	public void HorizontalRunsAlongTheAxisCrouchesAndJumps() {
		Program.Start();
		CharacterSelection.selectedCharacter = null;
		// Loads the real level instead of an arena, to check the hero the level spawns by default.
		Application.LoadLevel(Scenes.Level);
		Host.Frame();
		Find();
		var cutscenes = Hierarchy.GetComponentWithTag<CutsceneManager>();
		// Waits until the cutscene manager reports no cutscene for 30 frames in a row, giving up
		// after 900 frames. Any cutscene frame resets calm to 0, so if the last cutscene frame is
		// 100, the loop stops at frame 130.
		for (int calm = 0, i = 0; calm < 30 && i < 900; i++) { Host.Frame(); calm = cutscenes.inCutscene ? 0 : calm + 1; }
		Assert.Equal("Perseus(Clone)", player.name);
		float x0 = player.transform.position.x;
		Input.Host_SetAxis("Horizontal", 1);
		PlayScript.Frames(1f);
		// One second of full right input must move the hero 2.5 to 4.5 units along x while z stays
		// at 0, which keeps him on the axis.
		Assert.InRange(player.transform.position.x - x0, 2.5f, 4.5f);
		Assert.Equal(0f, player.transform.position.z, 3);
		// A dot product above 0.99 means forward lies within about 8 degrees of +x.
		Assert.True(Vector3.Dot(player.transform.forward, Vector3.right) > 0.99f);
		Assert.Equal(1f, State("Running").weight, 2);
		Input.Host_SetAxis("Horizontal", -1);
		// Every frame of the 60-frame turn to the left must keep up near vertical, so the hero
		// turns about y without tipping over.
		for (int i = 0; i < 60; i++) {
			Host.Frame();
			Assert.True(player.transform.up.y > 0.99f);
		}
		Assert.True(Vector3.Dot(player.transform.forward, Vector3.left) > 0.99f);
		Input.Host_SetAxis("Horizontal", 0);

		// The second half uses a fresh arena with the hero spawned at the origin.
		Arena(Vector3.zero);
		Input.Host_SetAxis("Vertical", -1);
		PlayScript.Frames(0.5f);
		Assert.Equal(1f, rmc.crouchAmount);
		Assert.Equal(1f, State("CrouchedIdle").weight, 2);
		Input.Host_SetAxis("Vertical", 0);
		// The jump is issued as a PlayScript command with its output discarded. Right after it the
		// hero is already jumping but is still at ground height.
		new PlayScript(System.IO.TextWriter.Null).Run(new[] { "press Jump" });
		Assert.True(rmc.jumping);
		Assert.InRange(player.transform.position.y, -0.05f, 0.05f);
		PlayScript.Frames(0.6f);
		// After 0.6 s he is more than 2 units up. Two seconds later he has landed with full
		// health, so a jump of this height does no harm.
		Assert.True(player.transform.position.y > 2f);
		PlayScript.Frames(2f);
		Assert.False(rmc.jumping);
		Assert.Equal(100f, status.health);
		Assert.Equal(0f, player.transform.position.y, 1);
	}

	[Fact]
	public void SlidableSurfaceSlidesDownhillAndStops() {
		Arena(new Vector3(21, 3, 0), () => {
			// The slope is 8 wide, centred at x 20 and turned 20 degrees about z, so its right end
			// is higher and its surface falls toward -x. The hero drops onto it from (21, 3).
			Box("Slope", new Vector3(20, 1, 0), new Vector3(8, 0.5f, 10), Scenes.GroundLayer, Scenes.SlideTag).transform.rotation = Quaternion.Euler(0, 0, 20);
		});
		int started = 0, stopped = 0;
		rmc.onStartSliding.Subscribe(() => started++);
		rmc.onStopSliding.Subscribe(() => stopped++);
		// Waits up to 120 frames for sliding to begin, then measures from that point.
		for (int i = 0; i < 120 && !rmc.sliding; i++) Host.Frame();
		float x = player.transform.position.x;
		PlayScript.Frames(0.2f);
		Assert.True(rmc.sliding);
		// In 0.2 s the slide must carry him more than 1 unit downhill.
		Assert.True(player.transform.position.x < x - 1f);
		Assert.True(State("Special4-Earthquake").weight > 0.8f);
		var fx = player.GetComponent<PlayerSlideEffect>();
		Assert.True(fx.dust.isPlaying && fx.audioPlayer.isPlaying);
		PlayScript.Frames(2f);
		Assert.False(rmc.sliding || fx.dust.isPlaying);
		// Exactly one start and one stop event, so the slide does not toggle on and off.
		Assert.Equal(1, started);
		Assert.Equal(1, stopped);
		// The slope's lower edge is near x 16.2 (20 minus 4 times cos 20°), so ending below 15
		// means he slid off it and came to rest.
		Assert.True(player.transform.position.x < 15f);

		Arena(new Vector3(19, 3, 0), () => {
			// This is the mirror case: turned -20 degrees, the surface falls toward +x, and a hero
			// starting at x 19 must slide right.
			Box("Slope", new Vector3(20, 1, 0), new Vector3(8, 0.5f, 10), Scenes.GroundLayer, Scenes.SlideTag).transform.rotation = Quaternion.Euler(0, 0, -20);
		});
		for (int i = 0; i < 120 && !rmc.sliding; i++) Host.Frame();
		x = player.transform.position.x;
		PlayScript.Frames(0.2f);
		Assert.True(rmc.sliding);
		Assert.True(player.transform.position.x > x + 1f);
	}

	[Fact]
	public void CrushKillsWithTheCrouchedDeathFadesAndRespawns() {
		GameObject ceiling = null;
		Arena(Vector3.zero, () => {
			// The kinematic ceiling at x 6 is 2 tall and centred at 2.3, so its underside is at
			// 1.3.
			ceiling = Box("Ceiling", new Vector3(6, 2.3f, 0), new Vector3(3, 2, 4), Scenes.PlatformLayer, "Moveable");
			ceiling.AddComponent<Rigidbody>().isKinematic = true;
		});
		var damage = new List<DamageInfo>();
		GameEvents.damageEvent.Subscribe(damage.Add);
		int deaths = 0;
		player.GetComponent<CharacterEvents>().deathEvent.Subscribe(d => deaths++);
		Input.Host_SetAxis("Horizontal", 1);
		Input.Host_SetAxis("Vertical", -1);
		// After 4.2 s of crouch-walking right he stands under the ceiling, only partly crouched
		// (0.8 to 0.95) and unhurt.
		PlayScript.Frames(4.2f);
		Input.Host_SetAxis("Horizontal", 0);
		Input.Host_SetAxis("Vertical", 0);
		PlayScript.Frames(0.3f);
		Assert.InRange(rmc.crouchAmount, 0.8f, 0.95f);
		Assert.Equal(100f, status.health);
		// Lowers the ceiling 0.05 per frame for 10 frames, 0.5 units in all, which crushes him.
		for (int i = 0; i < 10; i++) { ceiling.transform.position += Vector3.down * 0.05f; Host.Frame(); }
		Assert.Equal(0f, status.health);
		Assert.Equal(CharacterGameStatus.dead, status.gameStatus);
		// The first damage entry is environmental crushing for the full 100 points.
		Assert.Equal(DamageType.environmental_crushing, damage[0].damageType);
		Assert.Equal(100f, damage[0].effectiveDamage);
		Assert.Equal(1, deaths);
		Assert.False(player.GetComponent<CharacterInputPlayer>().inputEnabled);
		Assert.Contains(GameEventType.PlayerDead, events);
		// Time runs at half speed right after death and is back to 1 by cleanup.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(State("CrouchedDeath").enabled);
		GameObject old = player;
		float fade = 0, end = Time.time + 8;
		// Stores the fader alpha each frame until CleanupPlayer is logged, capped at 8 seconds of
		// game time, so fade holds the last alpha before cleanup.
		while (!events.Contains(GameEventType.CleanupPlayer) && Time.time < end) { fade = Fader.color.a; Host.Frame(); }
		Assert.Equal(1f, Time.timeScale);
		Assert.True(fade > 0.9f);
		Assert.Contains(GameEventType.StartRespawnPlayer, events);
		// Unity's overloaded == reports the destroyed hero as null. Find then picks up the
		// respawned hero at the origin, and the camera's PlayCam target follows him.
		Assert.True(old == null);
		Find();
		Assert.True(player.transform.position.magnitude < 0.01f);
		Assert.Equal(CharacterGameStatus.active, status.gameStatus);
		Assert.Same(player.transform, ((PlayCam)control.mainScript).target);
		// With the spawner destroyed, a further CleanupPlayer event must leave the current hero in
		// place.
		Object.Destroy(GameObject.Find("PlayerSpawner"));
		Host.Frame();
		GameEvents.OnGameStateEvent(GameEventType.CleanupPlayer);
		Host.Frame();
		Assert.True(player != null);
	}

	[Fact]
	public void DeadlyFallAndPushingBlockRagdollButProtectionHolds() {
		// The block spans x -12 to -8 and is 3 tall, so walking right takes the hero over the edge
		// at -8 for a 3-unit drop.
		Arena(new Vector3(-10, 3, 0), () => Box("High", new Vector3(-10, 1.5f, 0), new Vector3(4, 3, 10), Scenes.GroundLayer));
		Input.Host_SetAxis("Horizontal", 1);
		PlayScript.Frames(1.2f);
		// Health is still full at 1.2 s and is zero by 2.7 s, so the fall itself kills him.
		Assert.Equal(100f, status.health);
		PlayScript.Frames(1.5f);
		Input.Host_SetAxis("Horizontal", 0);
		Assert.Equal(0f, status.health);
		PlayScript.Frames(0.2f);
		// 0.2 s later time runs at normal speed, a Perseus ragdoll exists, and every renderer
		// under the hero is turned off.
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("PerseusRagdoll(Clone)"));
		Assert.All(player.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));

		Arena(new Vector3(6, 0, 0), () =>
			Box("Block", new Vector3(6, 1, -0.8f), new Vector3(1, 2, 1), Scenes.PlatformLayer, "Moveable").AddComponent<Rigidbody>().isKinematic = true);
		// While invulnerable, even 500 damage leaves health at 100.
		status.invulnerable = true;
		status.DoHarm(new DamageInfo(DamageType.falling, 500, null));
		Assert.Equal(100f, status.health);
		status.invulnerable = false;
		// While immortal, health can reach 0 (30 damage, then 500) but the status stays active.
		status.immortal = true;
		status.DoHarm(new DamageInfo(DamageType.falling, 30, null));
		status.DoHarm(new DamageInfo(DamageType.falling, 500, null));
		Assert.Equal(0f, status.health);
		Assert.Equal(CharacterGameStatus.active, status.gameStatus);
		status.immortal = false;
		status.AddHealth(100);
		Transform block = GameObject.Find("Block").transform;
		// Pushing the block 0.02 per frame toward +z, 0.2 units over 10 frames, squeezes the hero
		// and kills him.
		for (int i = 0; i < 10; i++) { block.position += Vector3.forward * 0.02f; Host.Frame(); }
		Assert.Equal(CharacterGameStatus.dead, status.gameStatus);
		PlayScript.Frames(0.2f);
		Assert.NotNull(GameObject.Find("PerseusRagdoll(Clone)"));
	}

	[Fact]
	public void SelectionCyclesSavesAndPicksTheSpawnedHero() {
		Program.Start();
		PlayScript.Frames(0.2f);
		var sel = Hierarchy.GetComponentWithTag<CharacterSelection>();
		// The stored choice is read here and restored at the end, so later facts start from the
		// original hero.
		CharacterId first = CharacterSelection.selectedCharacter.id;
		var log = new List<string>();
		sel.changedSelection.Subscribe(i => log.Add(i.name));
		sel.startSelecting.Subscribe(() => log.Add("start"));
		sel.finishedSelecting.Subscribe(() => log.Add("finish"));
		sel.SelectChar(CharacterId.PERSEUS, SelectionMethod.ANIMATE_RIGHT);
		// A second change requested while the first selection animation is still running throws.
		Assert.Throws<System.Exception>(() => sel.NextCharacter());
		PlayScript.Frames(1.2f);
		sel.NextCharacter();
		PlayScript.Frames(1.2f);
		// Each change logs the new character's name, then the start and finish of its animation.
		Assert.Equal(new[] { "Perseus", "start", "finish", "Andromeda", "start", "finish" }, log);
		Assert.True(sel.cameraAnimation["AndromedaRight"].normalizedTime >= 1f);
		sel.PreviousCharacter();
		PlayScript.Frames(1.2f);
		sel.PreviousCharacter();
		PlayScript.Frames(1.2f);
		// Two steps back from Andromeda end on Hands, so the order is Hands, Perseus, Andromeda.
		Assert.Equal(CharacterId.Hands, CharacterSelection.selectedCharacter.id);
		sel.NextCharacter();
		PlayScript.Frames(1.2f);
		// The saved value is the enum name as text.
		Assert.Equal("PERSEUS", PlayerSaveData.lastSelectedCharacter);
		// With DONT_ANIMATE both models stay in the scene, and the sword icon switches to
		// Andromeda's texture at once.
		sel.SelectChar(CharacterId.ANDROMEDA, SelectionMethod.DONT_ANIMATE);
		Assert.NotNull(GameObject.Find("AndromedaModel"));
		Assert.NotNull(GameObject.Find("PerseusModel"));
		Assert.Equal("andromeda_sword", GameObject.Find("HUDICON: MAINMENU_WEAPON_SWORD").GetComponent<HUDIcon>().texture.name);

		// Restarting reads the saved choice back, and loading the level then spawns Andromeda and
		// shows only her banner.
		Program.Start();
		PlayScript.Frames(0.2f);
		Assert.Equal(CharacterId.ANDROMEDA, CharacterSelection.selectedCharacter.id);
		Application.LoadLevel(Scenes.Level);
		PlayScript.Frames(0.5f);
		Assert.Equal("Andromeda(Clone)", GameObject.FindWithTag("PlayerCharacter").name);
		Assert.Null(GameObject.Find("PerseusBanner"));
		Assert.NotNull(GameObject.Find("AndromedaBanner"));
		// Resets the static selection and the saved value to what they were before this fact.
		CharacterSelection.selectedCharacter = null;
		PlayerSaveData.lastSelectedCharacter = first.ToString();
	}

	[Fact]
	public void PegasusToggleParksTheHeroFliesAndReturns() {
		TogglePegasusMode.AllowPegaToggle();
		LevelPhase phase = null;
		Arena(Vector3.zero, () => {
			phase = Scenes.Obj("AirPhase").AddComponent<ExplorationPhase>();
			// The x of -60 passed to the rig is where the hero is parked during flight and where
			// the Pegasus goes back to afterwards. The Pegasus itself starts at (5, 0, 20).
			Scenes.PegasusRig(new Vector3(-60, 0, 0), phase).transform.position = new Vector3(5, 0, 20);
		});
		Transform pega = GameObject.FindWithTag("Pegasus").transform;
		GameObject rider = GameObject.Find("PerseusRider(Clone)");
		var toggle = GameObject.Find("PegasusToggle").GetComponent<TogglePegasusMode>();
		// Dummy chimera objects let the toggle spawn one where the assertions can find it.
		toggle.chimera = Host.Prefab(Scenes.Obj("ChimeraDummy"));
		toggle.chimeraSpawnpoints = new[] { Scenes.Obj("ChimeraSpot").transform };
		// Health is set to 70 to check that it carries over to the rider.
		status.health = 70;
		player.transform.position = new Vector3(3, 0, 0);
		Host.Frame();
		TogglePega();
		Assert.Equal(-60f, player.transform.position.x, 1);
		Assert.False(player.GetComponent<CharacterCombatInput>().enabled);
		Assert.True(rider.GetComponent<CharacterInput>().inputEnabled);
		Assert.Equal(70f, rider.GetComponent<CharacterStatus>().health);
		Input.Host_SetAxis("Vertical", 1);
		Input.Host_SetAxis("Horizontal", -1);
		Vector3 from = pega.position;
		Assert.True(Vector3.Distance(from, new Vector3(5, 0, 20)) < 0.5f);
		Assert.NotNull(GameObject.Find("ChimeraDummy(Clone)"));
		PlayScript.Frames(1f);
		// One second of full forward and left input covers 8 units of horizontal distance, since
		// FlattenY drops height. The heading becomes -3 degrees and the Pegasus climbs more than
		// 0.5.
		Assert.Equal(8f, Vector3.Distance(Math.FlattenY(from), Math.FlattenY(pega.position)), 0);
		Assert.Equal(-3f, Mathf.DeltaAngle(0, pega.eulerAngles.y), 0);
		Assert.True(pega.position.y > from.y + 0.5f);
		Assert.True(phase.running || phase.completed);
		// The rider sits exactly on the saddle.
		Assert.Equal(rider.transform.position, pega.Find("Model/Saddle").position);
		var anim = pega.GetComponentInChildren<Animation>();
		Assert.Equal(1f, anim["Flying-Fast"].weight, 2);
		Assert.Equal(1f, anim["Flying-Left"].weight, 2);
		Input.Host_SetAxis("Vertical", 0);
		Input.Host_SetAxis("Horizontal", 0);
		// Toggling back puts the hero near (3, 0, 0), raised to y 0.9 to 1, gives back combat
		// input, parks the Pegasus at -60 again and removes the chimera.
		TogglePega();
		Assert.InRange(player.transform.position.x, 2.9f, 3f);
		Assert.InRange(player.transform.position.y, 0.9f, 1f);
		Assert.True(player.GetComponent<CharacterCombatInput>().enabled);
		Assert.False(rider.GetComponent<CharacterInput>().inputEnabled);
		Assert.Equal(-60f, pega.position.x, 1);
		Assert.Null(GameObject.Find("ChimeraDummy(Clone)"));
	}

	[Fact]
	public void ClipEventsPlayStepsDustShakeAndWingBeatsAndSpeedMultipliersApply() {
		Arena(Vector3.zero, () => {
			Scenes.PegasusRig(new Vector3(-60, 0, 0), Scenes.Obj("AirPhase").AddComponent<ExplorationPhase>());
			// The stone floor spans x 5 to 15 and its top is at y 0.05, so the second second of
			// running reaches it.
			Box("Stone", new Vector3(10, -0.2f, 0), new Vector3(10, 0.5f, 10), Scenes.GroundLayer, "Stone");
			// A separate object with its own Running clip and AnimationProperties, used later as
			// the target of CopyFrom.
			GameObject copy = Scenes.Obj("Copy");
			Scenes.Clip(copy.AddComponent<Animation>(), "Running", 0.8f, WrapMode.Loop);
			copy.AddComponent<AnimationProperties>();
		});
		var source = player.GetComponent<AudioSource>();
		var dust = player.transform.Find("Dust").GetComponent<ParticleSystem>();
		Scenes.Obj("Distributor").AddComponent<AnimationEventsDistributor>().Add("PlayWingBeat", GameObject.FindWithTag("Pegasus"));
		// Stores the host's exception count, because running must not raise any new exceptions.
		int exceptions = Host.exceptions;
		Input.Host_SetAxis("Horizontal", 1);
		PlayScript.Frames(1f);
		Input.Host_SetAxis("Horizontal", 0);
		Assert.Equal(exceptions, Host.exceptions);
		// The first second on terrain plays StepTerrain and emits at least 2 dust particles.
		Assert.Equal("StepTerrain", source.clip.name);
		Assert.True(dust.particleCount >= 2);
		Input.Host_SetAxis("Horizontal", 1);
		PlayScript.Frames(1f);
		Input.Host_SetAxis("Horizontal", 0);
		Assert.Equal("StepStone", source.clip.name);
		var speeds = player.GetComponent<AnimationSpeedMultiplier>();
		speeds.anims[1].speedMultiplier = 2;
		speeds.globalSpeedMultiplier = 5;
		Host.Frame();
		// The multipliers are not simply multiplied: a clip value of 2 with a global value of 5
		// gives a Running speed of 6, not 10.
		Assert.Equal(6f, State("Running").speed, 3);
		var props = player.GetComponentInChildren<AnimationProperties>();
		// The expected fade-in is written as 0.1 × 0.8 / 1, which is 0.08.
		Assert.Equal(0.1f * 0.8f / 1f, props.GetFadeInTime("Running"), 3);
		props.properties.Find(e => e.name == "Running").speed = 0.5f;
		var copied = GameObject.Find("Copy").GetComponent<AnimationProperties>();
		Assert.True(copied.HasAnimation("Running"));
		// CopyFrom is called after the source's Running speed is set to 0.5, and the copy then
		// reports that base speed.
		copied.CopyFrom(props);
		Assert.Equal(0.5f, copied.GetBaseSpeed("Running"));
		var pegaAudio = GameObject.FindWithTag("Pegasus").GetComponent<AudioSource>();
		PlayScript.Frames(1f);
		// The distributor forwards PlayWingBeat to the Pegasus, whose audio source then holds the
		// WingBeat clip.
		Assert.Equal("WingBeat", pegaAudio.clip.name);
	}

	[Fact]
	public void NpcMovementAnimationFollowsSpeedAndGround() {
		GameObject npc = null;
		Animation anim = null;
		Arena(Vector3.zero, () => {
			npc = Scenes.Obj("Npc");
			var ground = npc.AddComponent<SimpleGroundedChecker>();
			ground.connectedTransform = npc.transform;
			// Only the ground layer is raycast, so lifting the NPC 20 units makes it airborne.
			ground.raycastLayers = 1 << Scenes.GroundLayer;
			anim = Scenes.Obj("Model", npc.transform).AddComponent<Animation>();
			foreach (string c in new[] { "Idle", "Walk", "Run", "JumpUp", "Fall" }) Scenes.Clip(anim, c, 1, WrapMode.Loop);
			var m = npc.AddComponent<CharacterMovementAnimation>();
			m.idleAnimation = "Idle"; m.walkAnimation = "Walk"; m.runAnimation = "Run"; m.jumpUp = "JumpUp"; m.fallDown = "Fall";
		});
		System.Action<float, string> moveAndExpect = (speed, clip) => {
			// Moves the NPC speed/60 per frame for 30 frames, which is speed units per second at
			// 60 frames, then expects that clip enabled with weight above 0.5.
			for (int i = 0; i < 30; i++) { npc.transform.position += Vector3.right * speed / 60f; Host.Frame(); }
			Assert.True(anim[clip].enabled && anim[clip].weight > 0.5f, clip);
		};
		moveAndExpect(1.2f, "Walk");
		moveAndExpect(6f, "Run");
		npc.transform.position += Vector3.up * 20;
		moveAndExpect(0f, "Fall");
		npc.transform.position += Vector3.down * 20;
		moveAndExpect(6f, "Run");
	}

	[Fact]
	public void ScriptedBlocksWaitTriggerSyncAndCloseOff() {
		MovableBlockCloser a = null, b = null;
		Arena(Vector3.zero, () => {
			// Both blocks share one trigger at x 3. The values 0.5 and 2 are the only per-block
			// differences.
			SimpleTrigger trig = Scenes.AnimationTrigger(new Vector3(3, 1, 0), new Vector3(1, 2, 4));
			a = Scenes.ScriptedBlock("BlockA", new Vector3(6, 0, 3), trig, 0.5f, "crushers");
			b = Scenes.ScriptedBlock("BlockB", new Vector3(9, 0, 3), trig, 2f, "crushers");
		});
		Animation animA = a.GetComponentInChildren<Animation>(), animB = b.GetComponentInChildren<Animation>();
		PlayScript.Frames(0.5f);
		Assert.False(animA.isPlaying);
		player.transform.position = new Vector3(3, 0, 0);
		PlayScript.Frames(0.2f);
		// Stepping into the trigger starts Down on both blocks. A goes Up first while B waits,
		// then B goes Up while A rests, and 4.7 s after the trigger both run Down together again.
		Assert.True(animA.IsPlaying("Down") && animB.IsPlaying("Down"));
		PlayScript.Frames(1.5f);
		Assert.True(animA.IsPlaying("Up"));
		Assert.False(animB.isPlaying);
		PlayScript.Frames(1.5f);
		Assert.False(animA.isPlaying);
		Assert.True(animB.IsPlaying("Up"));
		PlayScript.Frames(1.5f);
		Assert.True(animA.IsPlaying("Down") && animB.IsPlaying("Down"));
		Assert.Equal(2f, animA["Down"].speed);
		// CloseOff leaves Down on layer 100 with speed 0 and full weight, which holds the block in
		// its Down pose.
		a.CloseOff();
		PlayScript.Frames(2f);
		Assert.Equal(100, animA["Down"].layer);
		Assert.Equal(0f, animA["Down"].speed);
		Assert.Equal(1f, animA["Down"].weight);
	}

	[Fact]
	public void BreakablesSwapInPiecesThatFadeAndCorpsesAreCleanedUp() {
		Destructable urn = null;
		CharacterEvents corpse = null;
		Arena(Vector3.zero, () => {
			urn = Scenes.Breakable(new Vector3(-3, 0, 0));
			Scenes.Obj("PickupManager", null, "PickupManager").AddComponent<PickupManager>().pickupPrefabs = new[] { Host.Prefab(Scenes.Obj("Mana")) };
			Scenes.CrumblingBlock(new Vector3(-8, 1, 0));
			GameObject enemy = Scenes.Obj("Enemy");
			corpse = enemy.AddComponent<CharacterEvents>();
			var clean = enemy.AddComponent<CleanUpAfterDeath>();
			clean.characterEvents = corpse;
			clean.renderer = Scenes.Mesh(enemy);
		});
		// Breaking swaps in BrokenUrn, drops a Mana pickup, plays UrnBreak, and turns off the
		// intact root, the trigger and the flock member.
		urn.Break();
		Host.Frame();
		GameObject broken = GameObject.Find("BrokenUrn(Clone)");
		Assert.NotNull(GameObject.Find("Mana(Clone)"));
		Assert.Equal("UrnBreak", GameObject.Find("SoundBlast").GetComponent<AudioSource>().clip.name);
		Assert.False(urn.intactObjectRoot.activeSelf);
		Assert.False(urn.triggerCollider.enabled);
		Assert.False(urn.flockMember.isActive);
		Vector3 piece = broken.transform.Find("Piece0").position;
		PlayScript.Frames(1f);
		// The pieces fly at least 0.5 left within 1 s. By 3.2 s they have lost their rigidbodies
		// and their alpha is mid-fade, and by 3.8 s the broken object is destroyed.
		Assert.True(broken.transform.Find("Piece0").position.x < piece.x - 0.5f);
		PlayScript.Frames(2.2f);
		Assert.Empty(broken.GetComponentsInChildren<Rigidbody>());
		Assert.InRange(broken.GetComponentInChildren<Renderer>().material.color.a, 0.01f, 0.99f);
		PlayScript.Frames(0.6f);
		Assert.True(broken == null);
		urn.Reset();
		Assert.True(urn.intactObjectRoot.activeSelf);

		Assert.NotNull(GameObject.Find("CrumblingBlock"));
		// Walking left from -5.5 into the crumbling block at x -8 removes it and spawns debris.
		player.transform.position = new Vector3(-5.5f, 0, 0);
		Input.Host_SetAxis("Horizontal", -1);
		PlayScript.Frames(1f);
		Input.Host_SetAxis("Horizontal", 0);
		Assert.Null(GameObject.Find("CrumblingBlock"));
		Assert.NotNull(GameObject.Find("BlockDebris(Clone)"));

		corpse.deathEvent.Invoke(new DamageInfo(DamageType.falling, 100, null));
		// The corpse is still there 7.5 s after the death event and is gone by 8.2 s.
		PlayScript.Frames(7.5f);
		Assert.NotNull(GameObject.Find("Enemy"));
		PlayScript.Frames(0.7f);
		Assert.Null(GameObject.Find("Enemy"));
	}
}
