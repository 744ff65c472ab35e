// The player characters and Pegasus as their prefabs would hold them (the player-character part).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Masks below are built as 1 &lt;&lt; layer, e.g. GroundLayer 10 gives 1024 and PlatformLayer
	/// 13 gives 8192.
	/// </summary>
	public const int PlayerLayer = 8, EnemyLayer = 9, GroundLayer = 10, RagdollLayer = 11, PegasusLayer = 12, PlatformLayer = 13, PlayerTriggerLayer = 15;
	public const string SlideTag = "Slide", TerrainTag = "Terrain";
	/// <summary>Set by the combat part: adds the weapons to a new player prefab root.</summary>
	public static System.Action<GameObject> equipPlayer;

	/// <summary>The project's layer table.</summary>
	public static void Layers() {
		LayerMask.Host_SetLayer(PlayerLayer, "Player");
		LayerMask.Host_SetLayer(EnemyLayer, "Enemy");
		LayerMask.Host_SetLayer(GroundLayer, "Ground");
		LayerMask.Host_SetLayer(RagdollLayer, "Ragdoll");
		LayerMask.Host_SetLayer(PegasusLayer, "Pegasus");
		LayerMask.Host_SetLayer(PlatformLayer, "Platform");
		LayerMask.Host_SetLayer(PlayerTriggerLayer, "PlayerTrigger");
		// The project's collision matrix: ragdolls and debris touch nothing on the default layer and do not block the player;
		// the level's volumes and pickups (layer "PlayerTrigger") touch only the player.
		Physics.IgnoreLayerCollision(RagdollLayer, 0, true);
		Physics.IgnoreLayerCollision(RagdollLayer, PlayerLayer, true);
		// The loop covers all 32 layers, passing true for every layer but the player's, so the
		// trigger layer ignores even itself, and passing false for the player layer keeps that
		// pair colliding.
		for (int i = 0; i < 32; i++) Physics.IgnoreLayerCollision(PlayerTriggerLayer, i, i != PlayerLayer);
	}

	/// <summary>
	/// Recurses depth-first through every descendant, but only those present now; children added
	/// after the call keep their own layer.
	/// </summary>
	public static void SetLayer(GameObject go, int layer) {
		go.layer = layer;
		foreach (Transform t in go.transform) SetLayer(t.gameObject, layer);
	}

	/// <summary>A blank clip added to the animation: name, length, wrap mode and the root motion its art would carry.</summary>
	public static AnimationClip Clip(Animation anim, string name, float length, WrapMode wrap, Vector3 rootVelocity = default(Vector3)) {
		// The default rootVelocity is zero, which gives an in-place clip; the clip is registered
		// on the animation under the same name it carries.
		var clip = new AnimationClip(name, length) { wrapMode = wrap, rootVelocity = rootVelocity };
		anim.AddClip(clip, name);
		return clip;
	}

	/// <summary>A clip event calling func(arg) on the animation's object.</summary>
	public static void ClipEvent(AnimationClip clip, float time, string func, string arg) {
		// The event's string parameter carries the argument, e.g. function "Forward" with
		// "PlayFootStep".
		clip.AddEvent(new AnimationEvent { time = time, functionName = func, stringParameter = arg });
	}

	/// <summary>
	/// Each call creates a new AudioAsset wrapping a new clip of the same name, 0.3 s long unless
	/// given.
	/// </summary>
	public static AudioAsset SoundAsset(string name, float length = 0.3f) {
		var a = ScriptableObject.CreateInstance<AudioAsset>();
		a.name = name;
		a.clip = new AudioClip(name, length);
		return a;
	}

	/// <summary>
	/// This order fixes the order of the spawner prefabs, the rider prefabs, the selection entries
	/// and the selection models' x positions.
	/// </summary>
	static readonly CharacterId[] heroes = { CharacterId.PERSEUS, CharacterId.ANDROMEDA, CharacterId.Hands };

	static string HeroName(CharacterId id) {
		string s = id.ToString();
		// Keeps the first character and lowercases the rest: PERSEUS gives "Perseus", Hands stays
		// "Hands".
		return s.Substring(0, 1) + s.Substring(1).ToLower();
	}

	/// <summary>A renderer with its own material, as the art would give it.</summary>
	public static MeshRenderer Mesh(GameObject go) {
		var r = go.AddComponent<MeshRenderer>();
		// A new material per call, so no two renderers built here share one.
		r.sharedMaterial = new Material(Shader.Find("Transparent/Diffuse"));
		return r;
	}

	static GameObject Bone(string name, Transform parent, Vector3 at) {
		GameObject go = Obj(name, parent);
		// The position is local to the parent, so bones placed before the parent moves keep their
		// offset.
		go.transform.localPosition = at;
		return go;
	}

	/// <summary>The hero as its prefab holds it, tag "PlayerCharacter", layer "Player".</summary>
	public static GameObject PlayerPrefab(CharacterId id) {
		// Registers the layer names and the collision matrix before any layer is assigned below;
		// repeated calls reapply the same values.
		Layers();
		string n = HeroName(id);
		GameObject root = Host.Prefab(Obj(n, null, "PlayerCharacter"));
		root.AddComponent<Character>();
		var ctrl = root.AddComponent<CharacterController>();
		ctrl.height = 2f;
		ctrl.radius = 0.4f;
		// With height 2 and center (0, 1, 0) the capsule spans y 0 to 2 above the root, i.e. the
		// root is at the feet.
		ctrl.center = Vector3.up;
		// This one events object is handed to the metrics, status, input, combat, combat input,
		// death and melee positioning components.
		var events = root.AddComponent<CharacterEvents>();
		root.AddComponent<MetricsPlayerDeathEvent>().playerEvents = events;
		var status = root.AddComponent<CharacterStatus>();
		status.characterEvents = events;
		var input = root.AddComponent<CharacterInputPlayer>();
		input.characterEvents = events;
		var rmc = root.AddComponent<CharacterMovementRMC>();
		var combat = root.AddComponent<CharacterCombatController>();
		combat.characterEvents = events;
		combat.movement = rmc;
		// Starts with no weapons; equipPlayer at the end may add them.
		combat.weapons = new WeaponDescription[0];
		var combatInput = root.AddComponent<CharacterCombatInput>();
		combatInput.characterEvents = events;
		combatInput.combat = combat;
		combatInput.characterInput = input;
		// Movement and combat reference each other: combat.movement is rmc and rmc.combat is
		// combat.
		rmc.characterInput = input;
		rmc.combat = combat;
		// Ground or platform: 1024 | 8192 = 9216; the platform checker below uses only the
		// platform bit, 8192.
		int solid = (1 << GroundLayer) | (1 << PlatformLayer);
		var ground = root.AddComponent<CharacterGroundedChecker>();
		ground.mask = solid;
		ground.slidableTag = SlideTag;
		var squash = root.AddComponent<CharacterSquashedChecker>();
		squash.collisionLayer = solid;
		// The crouched capsule is 1.2 high against the standing 2.
		squash.crouchedCapsuleHeight = 1.2f;
		root.AddComponent<PlatformChecker>().layerMask = 1 << PlatformLayer;
		root.AddComponent<CrouchedCollisionManager>();
		root.AddComponent<VerticalMovementAnimation>();
		root.AddComponent<CharacterPlayerVictory>().victoryAnimation = "Victory";
		var audio = root.AddComponent<AudioPlayer>();
		var hurt = root.AddComponent<CharacterHurtSounds>();
		hurt.audioPlayer = audio;
		// The source is read from the root object, the same object the AudioPlayer sits on.
		hurt.source = audio.GetComponent<AudioSource>();
		hurt.hurtSounds.Add(SoundAsset(n + "Hurt"));
		var dead = root.AddComponent<CharacterPlayerDead>();
		dead.characterEvents = events;
		// These names must match clips created in PlayerAnimation, as must "Victory" above and
		// "Running" below.
		dead.deathAnimations = new[] { "Death1", "Death2" };
		dead.deathSounds = hurt;
		// A new ragdoll prefab per hero; the same object is handed to Ragdollification.
		dead.ragdoll = RagdollPrefab(n);
		root.AddComponent<Ragdollification>().ragdoll = dead.ragdoll;
		// Mana starts full at 30 of 30; arrows start at 10 of a maximum 20.
		root.AddComponent<AmmoStorage>().startingAmmo = new[] {
			new AmmoStorage.AmmoSet { type = AmmoType.Mana, unlimited = false, maxAmmo = 30, startingAmmo = 30 },
			new AmmoStorage.AmmoSet { type = AmmoType.Arrows, unlimited = false, maxAmmo = 20, startingAmmo = 10 } };
		var info = root.AddComponent<CharacterInfo>();
		// For Perseus this gives "_Perseus"; the identifier below is the enum's integer value.
		info.characterName = "_" + n;
		info.characterTexture = new Texture2D(64, 64) { name = n + "Portrait" };
		info.characterIdentifier = (int)id;
		var steps = root.AddComponent<PlayerCharacterFootstepSounds>();
		steps.audioPlayer = audio;
		steps.movementRMC = rmc;
		// Two surface sets, "Terrain" and "Stone", with sounds "StepTerrain" and "StepStone"; the
		// crypt floor in PegasusRig carries the Terrain tag.
		foreach (string tag in new[] { TerrainTag, "Stone" }) {
			var set = new CharacterFootstepSoundSet { surfaceTag = tag };
			set.footstepSounds.Add(SoundAsset("Step" + tag));
			steps.footstepSoundSets.Add(set);
		}
		root.AddComponent<CharacterFootstepShake>().shakePower = 0.02f;
		var slide = root.AddComponent<PlayerSlideEffect>();
		slide.movementRMC = rmc;
		// The slide gets its own child with a separate AudioPlayer and dust particles, apart from
		// the root's audio; its sound is 1 s long.
		GameObject slideGo = Obj("Slide", root.transform);
		slide.audioPlayer = slideGo.AddComponent<AudioPlayer>();
		slide.slideSound = SoundAsset("Slide", 1f);
		slide.dust = slideGo.AddComponent<ParticleSystem>();
		var nav = root.AddComponent<NavigationEntity>();
		nav.flockingInfluenceRange = 1.5f;
		var slots = Obj("MeleePositioning", root.transform).AddComponent<AttackerMeleePositioning>();
		slots.navigationEntity = nav;
		slots.characterEvents = events;
		slots.faction = CombatFaction.player;
		var cutscene = root.AddComponent<CharacterPlayerCutscene>();
		cutscene.navigationEntity = nav;
		cutscene.characterStatus = status;
		var speeds = root.AddComponent<AnimationSpeedMultiplier>();
		speeds.anims.Add(new AnimationSpeedInfo(""));
		// "Running" matches the looping run clip created in PlayerAnimation.
		speeds.anims.Add(new AnimationSpeedInfo("Running", 1f));

		// The model child holds the Animation and all clips; the pelvis at height 1 lines up with
		// the controller's center.
		GameObject model = Obj("Model", root.transform);
		PlayerAnimation(model);
		GameObject pelvis = Bone("Pelvis", model.transform, Vector3.up);
		model.AddComponent<RMCComputer>().pelvis = pelvis.transform;
		var limbs = model.AddComponent<LimbLookup>();
		limbs.limbs = new List<LimbLookup.Limb>();
		// In model space the head ends at y 1.7 and the hands at x ±0.4, y 1.3; the pelvis itself
		// is listed last, and each limb is named after its bone object.
		foreach (var b in new[] { Bone("Head", pelvis.transform, Vector3.up * 0.7f), Bone("RightHand", pelvis.transform, new Vector3(0.4f, 0.3f, 0)),
				Bone("LeftHand", pelvis.transform, new Vector3(-0.4f, 0.3f, 0)), pelvis })
			limbs.limbs.Add(new LimbLookup.Limb { name = b.name, bone = b.transform });
		Mesh(Obj("Body", model.transform));
		// The cape cloth sits under the model and is handed to the teleport component.
		root.AddComponent<CharacterPlayerTeleport>().cloth = Obj("Cape", model.transform).AddComponent<Cloth>();
		root.AddComponent<CharacterFootstepDust>().dustParticles = Obj("Dust", root.transform).AddComponent<ParticleSystem>();
		var deathCam = Obj("DeathCam", root.transform).AddComponent<CharacterPlayerDeathCam>();
		deathCam.rootTransform = root.transform;
		deathCam.highPosition = Obj("High", deathCam.transform).transform;
		// Runs after every child is built, so Slide, Dust, DeathCam and the bones all take the
		// player layer.
		SetLayer(root, PlayerLayer);
		// equipPlayer runs after the layer pass, so anything it adds keeps its own layer; if it is
		// unset the prefab keeps no weapons.
		if (equipPlayer != null) equipPlayer(root);
		return root;
	}

	/// <summary>The player's clips, with the root motion and events of their art.</summary>
	static void PlayerAnimation(GameObject model) {
		var anim = model.AddComponent<Animation>();
		Clip(anim, "IdleHostile", 2f, WrapMode.Loop);
		// Root motion: the run moves 4 units per second along z, the crouched walk 1.5.
		AnimationClip run = Clip(anim, "Running", 0.8f, WrapMode.Loop, new Vector3(0, 0, 4f));
		Clip(anim, "CrouchedIdle", 2f, WrapMode.Loop);
		AnimationClip crouchRun = Clip(anim, "CrouchedWalkDisplaced", 1f, WrapMode.Loop, new Vector3(0, 0, 1.5f));
		// Running gets a footstep and dust at 0.1 s and 0.5 s of its 0.8 s; the crouched walk gets
		// footsteps only, shifted to 0.2 s and 0.6 s.
		foreach (float t in new[] { 0.1f, 0.5f }) {
			ClipEvent(run, t, "Forward", "PlayFootStep");
			ClipEvent(run, t, "Forward", "EmitDust");
			ClipEvent(crouchRun, t + 0.1f, "Forward", "PlayFootStep");
		}
		// The pre and up phases clamp and hold their last frame; the fall loops until the landing,
		// which plays once with its step and dust events at time 0.
		Clip(anim, "Jump pre", 0.2f, WrapMode.ClampForever);
		Clip(anim, "Jump up", 0.5f, WrapMode.ClampForever);
		Clip(anim, "Jump down", 0.5f, WrapMode.Loop);
		AnimationClip land = Clip(anim, "Jump land", 0.3f, WrapMode.Once);
		ClipEvent(land, 0f, "Forward", "PlayLandStep");
		ClipEvent(land, 0f, "Forward", "EmitLandDust");
		Clip(anim, "Special4-Earthquake", 1f, WrapMode.Loop);
		// Both deaths, the crouched death and the victory each last 1.5 s and clamp on their last
		// frame.
		foreach (string death in new[] { "Death1", "Death2", "CrouchedDeath", "Victory" }) Clip(anim, death, 1.5f, WrapMode.ClampForever);
		model.AddComponent<AnimationProperties>();
		model.AddComponent<CharacterAnimationSets>();
		model.AddComponent<PlayerAnimationEvents>();
	}

	static GameObject RagdollPrefab(string n) {
		// Two bodies, a 0.6 by 0.8 by 0.4 box at the pelvis and a 0.2 radius sphere at the head
		// 0.7 above; the Ragdoll layer keeps them off the default and player layers.
		GameObject root = Host.Prefab(Obj(n + "Ragdoll"));
		GameObject pelvis = Bone("Pelvis", Obj("Model", root.transform).transform, Vector3.up);
		pelvis.AddComponent<Rigidbody>();
		pelvis.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.8f, 0.4f);
		GameObject head = Bone("Head", pelvis.transform, Vector3.up * 0.7f);
		head.AddComponent<Rigidbody>();
		head.AddComponent<SphereCollider>().radius = 0.2f;
		Mesh(Obj("Body", root.transform));
		SetLayer(root, RagdollLayer);
		return root;
	}

	/// <summary>The level's player spawner with a prefab per hero; the player appears at `at`.</summary>
	public static GameObject PlayerSpawner(Vector3 at) {
		GameObject go = Obj("PlayerSpawner");
		var spawner = go.AddComponent<PlayerSpawner>();
		spawner.prefabs = new List<CharacterPrefabLink>();
		// Each call builds a fresh prefab per hero, so Layers runs once per hero as well.
		foreach (CharacterId id in heroes)
			spawner.prefabs.Add(new CharacterPrefabLink { character = id, prefab = PlayerPrefab(id) });
		// The spawn point is placed at `at` relative to the spawner object.
		spawner.spawnPoint = Bone("SpawnPoint", go.transform, at).transform;
		return go;
	}

	/// <summary>
	/// The Pegasus (tag "Pegasus") with its crypt spot at `cryptAt`, the rider prefabs and the mode toggle
	/// (key P), cutting between the camera system's main script and a camera on the Pegasus.
	/// </summary>
	public static GameObject PegasusRig(Vector3 cryptAt, LevelPhase phase) {
		// The Pegasus root is found by its "Pegasus" tag.
		Layers();
		GameObject pega = Obj("Pegasus", null, "Pegasus");
		var input = pega.AddComponent<PegasusInput>();
		pega.AddComponent<PegasusMovementController>().input = input;
		// Altitude casts hit only the ground layer (1024), not platforms.
		pega.AddComponent<AltitudeControl>().castLayers = 1 << GroundLayer;
		pega.AddComponent<PegasusMovementAnimation>().input = input;
		var audio = pega.AddComponent<AudioPlayer>();
		var wings = pega.AddComponent<CharacterFlyingSounds>();
		wings.audioPlayer = audio;
		wings.wingBeatSounds.Add(SoundAsset("WingBeat"));
		GameObject model = Obj("Model", pega.transform);
		var anim = model.AddComponent<Animation>();
		// Seven looping clips named "Flying-Idle" through "Flying-Down"; only Idle and Fast get a
		// wing beat at 0.5 s, and those two also get the random offsets below.
		foreach (string s in new[] { "Idle", "Fast", "Slow", "Left", "Right", "Up", "Down" }) {
			AnimationClip c = Clip(anim, "Flying-" + s, 1f, WrapMode.Loop);
			if (s == "Idle" || s == "Fast") ClipEvent(c, 0.5f, "Forward", "PlayWingBeat");
		}
		model.AddComponent<AnimationProperties>();
		model.AddComponent<CharacterAnimationSets>();
		var offsets = model.AddComponent<RandomOffsetAnimations>();
		offsets.animation = anim;
		offsets.animationsToRandomize = new[] { "Flying-Idle", "Flying-Fast" };
		// Pairs the "PlayWingBeat" event with the Pegasus root, where the flying sounds component
		// sits.
		model.AddComponent<AnimationEventsDistributor>().entries.Add(new DistributionDescription("PlayWingBeat", new[] { pega }));
		var limbs = pega.AddComponent<LimbLookup>();
		limbs.limbs = new List<LimbLookup.Limb>();
		// The saddle bone is 1.5 above the model, listed under the lowercase name "saddle".
		limbs.limbs.Add(new LimbLookup.Limb { name = "saddle", bone = Bone("Saddle", model.transform, Vector3.up * 1.5f).transform });
		// The layer pass covers only the Pegasus hierarchy; the crypt, toggle and camera are
		// separate roots.
		SetLayer(pega, PegasusLayer);

		GameObject crypt = Obj("CharacterCrypt");
		crypt.AddComponent<CharacterCrypt>().playerPosition = Bone("PlayerSpot", crypt.transform, cryptAt).transform;
		GameObject floor = Bone("CryptFloor", crypt.transform, cryptAt + Vector3.down * 0.5f);
		// The 40 by 1 by 4 floor is centered 0.5 below cryptAt, so its top face lies exactly at
		// the player spot's height.
		floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 4);
		floor.layer = GroundLayer;
		// The ground layer puts it in the grounded checker's mask, and the Terrain tag picks the
		// Terrain footstep set.
		floor.tag = TerrainTag;

		var toggle = Obj("PegasusToggle").AddComponent<TogglePegasusMode>();
		toggle.toggleButton = KeyCode.P;
		toggle.crypt = crypt.GetComponent<CharacterCrypt>();
		toggle.levelPhaseToStart = phase;
		// The camera system must exist before this call; with none found, gameCam is left unset.
		var control = (CameraControl)Object.FindObjectOfType(typeof(CameraControl));
		if (control != null) toggle.gameCam = control.mainScript;
		var cam = Obj("PegaCam").AddComponent<PlayCam>();
		cam.target = pega.transform;
		cam.positionOffset = new Vector3(0, 4, -10);
		toggle.pegaCam = cam;
		// Each hero gets its own rider prefab, in the same order as the spawner's prefabs.
		foreach (CharacterId id in heroes)
			toggle.prefabs.Add(new CharacterPrefabLink { character = id, prefab = RiderPrefab(id) });
		return pega;
	}

	static GameObject RiderPrefab(CharacterId id) {
		GameObject root = Host.Prefab(Obj(HeroName(id) + "Rider"));
		var events = root.AddComponent<CharacterEvents>();
		root.AddComponent<CharacterStatus>().characterEvents = events;
		// Riders take the plain CharacterInput and stay on the Pegasus layer.
		root.AddComponent<CharacterInput>();
		root.AddComponent<PegasusMounter>();
		Obj("Cape", root.transform).AddComponent<Cloth>();
		Mesh(Obj("Body", root.transform));
		SetLayer(root, PegasusLayer);
		return root;
	}

	/// <summary>
	/// The title's character selection (tag "CharacterSelection"): the heroes, the camera clips that pan between
	/// their models (standing side by side, all shown), and the weapon icons that follow the selected hero.
	/// </summary>
	public static GameObject CharacterSelectionRig() {
		GameObject go = Obj("CharacterSelection", null, "CharacterSelection");
		var sel = go.AddComponent<CharacterSelection>();
		sel.cameraAnimation = Obj("SelectionCamera", go.transform).AddComponent<Animation>();
		// Both arrays and the loop follow the heroes order, giving entries such as "PerseusLeft"
		// and "PerseusRight" that match the camera clips created beside them.
		sel.characters = new CharacterSelectionInfo[heroes.Length];
		for (int i = 0; i < heroes.Length; i++) {
			string n = HeroName(heroes[i]);
			sel.characters[i] = new CharacterSelectionInfo { name = n, id = heroes[i], selectionAnimationLeft = n + "Left", selectionAnimationRight = n + "Right" };
			Clip(sel.cameraAnimation, n + "Left", 1f, WrapMode.ClampForever);
			Clip(sel.cameraAnimation, n + "Right", 1f, WrapMode.ClampForever);
			GameObject model = Obj(n + "Model", go.transform);
			Mesh(Obj("Body", model.transform));
			// x = 2i - 2 places the three models at -2, 0 and 2.
			model.transform.position = new Vector3(2 * i - 2, 0, 0);
		}
		// A HUD-tagged object must already exist; otherwise FindWithTag returns null and the next
		// line throws.
		GameObject hud = GameObject.FindWithTag("HUD");
		var icons = Obj("Weapon Icons", hud.transform).AddComponent<MenuWeaponIcons>();
		icons.layer = "controls";
		var set = new MenuWeaponIcons.WeaponIconSettings();
		foreach (string w in new[] { "SWORD", "BOW" }) {
			El(hud, "MAINMENU_WEAPON_" + w, w == "SWORD" ? 430 : 490, 370, 40, 40);
			set.icons.Add(new MenuWeaponIcons.IndividualElement { element2D = "MAINMENU_WEAPON_" + w,
				perseusTexture = Tex("perseus_" + w.ToLower(), 40, 40), andromedaTexture = Tex("andromeda_" + w.ToLower(), 40, 40) });
		}
		// One settings entry holds both icons, each with a texture per hero for Perseus and
		// Andromeda.
		icons.elementMappers.Add(set);
		return go;
	}

	/// <summary>Objects of the level that belong to one hero: only the selected hero's is shown (CharacterBasedActivator, at Start).</summary>
	static void HeroProps(Vector3 at) {
		var activator = Obj("HeroProps").AddComponent<CharacterBasedActivator>();
		activator.characterLinks = new CharacterBasedActivator.CharacterGameObjectLink[heroes.Length];
		for (int i = 0; i < heroes.Length; i++) {
			GameObject banner = Obj(HeroName(heroes[i]) + "Banner", activator.transform);
			// All banners stand at the same spot, and each is linked to its hero.
			banner.transform.position = at;
			Mesh(banner);
			activator.characterLinks[i] = new CharacterBasedActivator.CharacterGameObjectLink { character = heroes[i], gameObject = banner };
		}
	}

	/// <summary>A trigger box (kinematic body) that starts scripted animations when an object with the tag enters.</summary>
	public static SimpleTrigger AnimationTrigger(Vector3 at, Vector3 size, string byTag = "PlayerCharacter") {
		GameObject go = Obj("AnimationTrigger");
		go.transform.position = at;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		// A kinematic body lets trigger events fire without physics moving the box; the default
		// tag matches the player prefab's.
		go.AddComponent<Rigidbody>().isKinematic = true;
		var st = go.AddComponent<SimpleTrigger>();
		st.triggeredByTag = byTag;
		return st;
	}

	/// <summary>
	/// A scripted block: the trigger starts "Down", then it waits `wait` s, plays "Up", waits for its sync
	/// group, plays "Down" after 0.5 s and loops back to the wait. CloseOff (a checkpoint's fireDoor) holds it down.
	/// </summary>
	public static MovableBlockCloser ScriptedBlock(string name, Vector3 at, SimpleTrigger trigger, float wait, string syncGroup) {
		GameObject go = Obj(name);
		GameObject model = Obj("Model", go.transform);
		var anim = model.AddComponent<Animation>();
		AnimationClip down = Clip(anim, "Down", 1f, WrapMode.Once), up = Clip(anim, "Up", 1f, WrapMode.Once);
		model.AddComponent<AnimationProperties>();
		var script = go.AddComponent<AnimationScript>();
		// Event indices: 0 trigger, 1 timed wait then Up, 2 sync, 3 half-second wait then Down at
		// double speed, 4 go to 1; the trigger therefore starts the cycle only once. With wait 3:
		// Down, 3 s, Up, sync, 0.5 s, Down, 3 s, and so on.
		script.events = new List<AnimationScript.AnimationEvent> {
			new AnimationScript.AnimationEvent { type = AnimationScript.EventType.Triggered, trigger = trigger.collider, animation = down },
			new AnimationScript.AnimationEvent { type = AnimationScript.EventType.Timed, time = wait, animation = up },
			new AnimationScript.AnimationEvent { type = AnimationScript.EventType.Sync, syncGroup = syncGroup },
			new AnimationScript.AnimationEvent { type = AnimationScript.EventType.Timed, time = 0.5f, animation = down, animationSpeed = 2 },
			new AnimationScript.AnimationEvent { type = AnimationScript.EventType.Goto, eventNumber = 1 } };
		// The 2-unit box centered 1 up spans y 0 to 2 above the block; only the root takes the
		// ground layer, not the Body or Dust children.
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(2, 2, 2);
		box.center = Vector3.up;
		go.layer = GroundLayer;
		Mesh(Obj("Body", go.transform));
		go.AddComponent<BlockDownDustEffect>().particles = Obj("Dust", go.transform).AddComponent<ParticleSystem>();
		// Positioned last; the children were placed locally, so they move with it.
		go.transform.position = at;
		return go.AddComponent<MovableBlockCloser>();
	}

	/// <summary>Pieces that fly apart (ExplodeStuff), go inert, fade and vanish.</summary>
	static GameObject BrokenPrefab(string name, bool debris) {
		GameObject root = Host.Prefab(Obj(name));
		// Only the non-debris variant explodes; debris pieces each get Debris instead.
		if (!debris) root.AddComponent<ExplodeStuff>();
		for (int i = 0; i < 3; i++) {
			// Three pieces at x -1, 0 and 1 and heights 0.3, 0.5 and 0.7; debris pieces weigh 30
			// against 1.
			GameObject piece = Bone("Piece" + i, root.transform, new Vector3(i - 1, 0.3f + 0.2f * i, 0));
			piece.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
			piece.AddComponent<Rigidbody>().mass = debris ? 30 : 1;
			Mesh(piece);
			if (debris) piece.AddComponent<Debris>();
			// Each piece goes on the ragdoll layer, so it ignores the default and player layers;
			// the root keeps its own layer.
			piece.layer = RagdollLayer;
		}
		return root;
	}

	/// <summary>A breakable urn: a hit swaps in the broken pieces, spawns a pickup (PickupManager) and blasts a sound.</summary>
	public static Destructable Breakable(Vector3 at) {
		GameObject go = Obj("Breakable");
		var d = go.AddComponent<Destructable>();
		d.intactObjectRoot = Obj("Intact", go.transform);
		Mesh(Obj("Body", d.intactObjectRoot.transform));
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(0.8f, 1.2f, 0.8f);
		// The 0.8 by 1.2 by 0.8 trigger spans y 0 to 1.2, and the effect point sits at its center,
		// 0.6 up.
		box.center = Vector3.up * 0.6f;
		box.isTrigger = true;
		d.triggerCollider = box;
		// Each urn builds its own broken prefab.
		d.brokenPref = BrokenPrefab("BrokenUrn", false);
		d.effectPos = Bone("EffectPos", go.transform, Vector3.up * 0.6f).transform;
		d.breakSounds = new[] { SoundAsset("UrnBreak") };
		d.flockMember = go.AddComponent<SimpleFlockMember>();
		go.transform.position = at;
		return d;
	}

	/// <summary>A block that crumbles into debris when something enters its trigger.</summary>
	public static DestroyBlock CrumblingBlock(Vector3 at) {
		GameObject go = Obj("CrumblingBlock");
		go.transform.position = at;
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		go.layer = GroundLayer;
		GameObject sensor = Bone("Sensor", go.transform, Vector3.zero);
		var trig = sensor.AddComponent<BoxCollider>();
		// The sensor is 2.4 on each side against the solid 2, so it reaches 0.2 beyond every face.
		trig.size = new Vector3(2.4f, 2.4f, 2.4f);
		trig.isTrigger = true;
		var block = sensor.AddComponent<DestroyBlock>();
		// Both parent and mover refer to the outer solid block, not the sensor that holds the
		// component.
		block.parent = go;
		block.mover = go.transform;
		block.destroySound = SoundAsset("BlockCrumble");
		block.destroyedPref = BrokenPrefab("BlockDebris", true);
		return block;
	}
}
