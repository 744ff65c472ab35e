// The enemies as their prefabs would hold them, and the navigation mesh (the enemies part).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Cache for MeleeEnemyPrefab: null until the first call, then the soldier root, so every later
	/// call returns that one object instead of building another.
	/// </summary>
	static GameObject meleeEnemy;

	/// <summary>
	/// Lets callers write an array inline. Arr&lt;AI_Behaviour&gt;(...) fixes the element type when
	/// the arguments are different behaviour classes.
	/// </summary>
	static T[] Arr<T>(params T[] items) { return items; }

	/// <summary>
	/// Builds one TypedThreshold. Each enemy passes four of these to its AI_I_Thresholds.
	/// </summary>
	static TypedThreshold Th(ThresholdType t, float v) { return new TypedThreshold { type = t, value = v }; }

	/// <summary>The parts every enemy root holds: status, events, faction, limbs, brain infos, velocity, navigator, body, damage collider.</summary>
	static GameObject EnemyBase(string name, bool prefab, float health, out CharacterEvents events, out Animation anim, out CombatDamageCollider damage) {
		// Called before any object is made; Chimera, which does not use this method, does the
		// same.
		Layers();
		// With prefab true, the new object goes through Host.Prefab. MeleeEnemyPrefab passes true
		// and Minotaur passes false.
		GameObject root = prefab ? Host.Prefab(Obj(name)) : Obj(name);
		// Made first, so status, damage collider, clean-up, flock removal and blood all share this
		// one CharacterEvents. The out parameter hands it to the caller for weapons and reactions.
		events = root.AddComponent<CharacterEvents>();
		var status = root.AddComponent<CharacterStatus>();
		status.characterEvents = events;
		// Both values start equal: 30 for the soldier, 120 for the Minotaur.
		status.health = status.maxHealth = health;
		var combatant = root.AddComponent<Combatant>();
		combatant.faction = CombatFaction.enemy;
		// Every clip the callers add lands on this Animation, and AttackClips puts its distributor
		// on this same Model object.
		GameObject model = Obj("Model", root.transform);
		anim = model.AddComponent<Animation>();
		var body = Mesh(Obj("Body", model.transform));
		var limbs = root.AddComponent<LimbLookup>();
		// The only limb. Its bone sits 1.2 up, at the same height as the blood position.
		limbs.limbs = new List<LimbLookup.Limb> { new LimbLookup.Limb { name = "Torso", bone = Bone("Torso", model.transform, Vector3.up * 1.2f).transform } };
		// Strike, Chase, Idle and the Minotaur's rage later fetch this AI_I_Targets with
		// GetComponent, so all of them read the same targeting.
		var targets = root.AddComponent<AI_I_Targets>();
		root.AddComponent<AI_I_TargetStates>().targets = targets;
		root.AddComponent<AI_BehaviourPrioritizer>();
		// VelocityMonitor, NavigationEntity and AI_A_FocusOn are added only here. Chase, Strike,
		// Idle, stun and stuck fetch them by GetComponent, so EnemyBase must run before those
		// helpers.
		root.AddComponent<VelocityMonitor>();
		root.AddComponent<NavigationEntity>().flockingInfluenceRange = 1.2f;
		// 1 << GroundLayer is a layer mask with just the ground bit set. Every surface, wall and
		// shadow mask in this part is built the same way.
		root.AddComponent<AI_A_Grounding>().surfaceLayers = 1 << GroundLayer;
		root.AddComponent<AI_A_FocusOn>();
		GameObject hitBox = Obj("DamageCollider", root.transform);
		// Height 2 and radius 0.5, centred 1 up: the capsule spans local y 0 to 2, from the feet
		// to head height.
		var cap = hitBox.AddComponent<CapsuleCollider>();
		cap.height = 2f;
		cap.radius = 0.5f;
		cap.center = Vector3.up;
		cap.isTrigger = true;
		// A trigger reports contacts only when one side has a Rigidbody. Kinematic keeps physics
		// from moving the hit box.
		hitBox.AddComponent<Rigidbody>().isKinematic = true;
		damage = hitBox.AddComponent<CombatDamageCollider>();
		damage.characterEvents = events;
		var clean = root.AddComponent<CleanUpAfterDeath>();
		clean.characterEvents = events;
		// The body renderer from Mesh above and a LightningConductor on a bone 1.8 up both go to
		// the clean-up.
		clean.renderer = body;
		clean.lightningConductor = Bone("Conductor", model.transform, Vector3.up * 1.8f).AddComponent<LightningConductor>();
		// Shares the root's NavigationEntity. Only the soldier turns enableFlocking on.
		var flocking = root.AddComponent<AI_A_Flocking>();
		flocking.navigationEntity = root.GetComponent<NavigationEntity>();
		var flock = root.AddComponent<RemoveFromFlockOnDeath>();
		flock.characterEvents = events;
		flock.flockMember = root.GetComponent<NavigationEntity>();
		// Blood is wired to the same events, so damage reported to this enemy drives its spurt and
		// splat.
		AddBlood(root, events);
		return root;
	}

	/// <summary>A weapon child: kinematic body, trigger sphere added while lethal, the weapon and its attack collider.</summary>
	static CombatAttackCollider EnemyWeapon(GameObject root, string name, Vector3 at, float radius, float damage, CharacterEvents events) {
		// The position is local, so the weapon moves with the root; the Minotaur's fists, horns
		// and head-butt all sit at different offsets.
		GameObject go = Obj(name, root.transform);
		go.transform.localPosition = at;
		go.AddComponent<Rigidbody>().isKinematic = true;
		// The trigger sphere is described by the adder's settings, not added as a collider here.
		var adder = go.AddComponent<SphereColliderAdder>();
		adder.isTrigger = true;
		adder.radius = radius;
		var w = go.AddComponent<Weapon>();
		w.damage = damage;
		// Every weapon starts as melee. The Minotaur's head-butt overwrites this after the call.
		w.damageType = DamageType.melee;
		var attack = go.AddComponent<CombatAttackCollider>();
		attack.weapon = w;
		// The owner's events, not the target's, so the attack collider knows whose weapon it is.
		attack.characterEvents = events;
		return attack;
	}

	/// <summary>Attack clips whose events (through the model's distributor) make the weapon lethal from `on` to `off`.</summary>
	static void AttackClips(Animation anim, GameObject weapon, float length, float on, float off, params string[] names) {
		// Reuses a distributor already on the model, so a second call for another weapon adds to
		// the same one.
		var dist = anim.gameObject.GetComponent<AnimationEventsDistributor>() ?? anim.gameObject.AddComponent<AnimationEventsDistributor>();
		// Each call adds two entries that route SetLethal and SetUnlethal to its weapon. Calling
		// twice for one weapon adds duplicate entries.
		dist.entries.Add(new DistributionDescription("SetLethal", new[] { weapon }));
		dist.entries.Add(new DistributionDescription("SetUnlethal", new[] { weapon }));
		// Each named clip lasts `length`, plays once and gets two events, at `on` and `off`
		// seconds. For the soldier this gives 0.8 s clips, lethal from 0.3 to 0.5 s.
		foreach (string n in names) {
			AnimationClip c = Clip(anim, n, length, WrapMode.Once);
			ClipEvent(c, on, "Forward", "SetLethal");
			ClipEvent(c, off, "Forward", "SetUnlethal");
		}
	}

	/// <summary>
	/// Six looping 1 s clips whose names must match the strings given to AIMovementAnimation. Both
	/// callers ignore the returned component.
	/// </summary>
	static AIMovementAnimation MovementClips(GameObject root, Animation anim) {
		foreach (string n in new[] { "idle", "walk", "run", "walkback", "strafeleft", "straferight" }) Clip(anim, n, 1f, WrapMode.Loop);
		var m = root.AddComponent<AIMovementAnimation>();
		m.idleAnimation = "idle";
		m.walkAnimation = "walk";
		m.runAnimation = "run";
		m.walkBackAnimation = "walkback";
		m.strafeLeftAnimation = "strafeleft";
		m.strafeRightAnimation = "straferight";
		// Sets the walk threshold to 2; strafing and walking backward are both allowed.
		m.walkThreshold = 2f;
		m.allowStrafe = m.allowBackward = true;
		return m;
	}

	/// <summary>Hit (directional), stun and death reactions with their clips and brain behaviours.</summary>
	static void EnemyReactions(GameObject root, Animation anim, CharacterEvents events, out AI_B_Dead dead, out AI_B_GetHit getHit) {
		// Hit clips last 0.4 s and play once.
		foreach (string n in new[] { "gethit1", "gethit2", "gethitleft1", "gethitleft2" }) Clip(anim, n, 0.4f, WrapMode.Once);
		// Falldown and standup last 0.5 s, deaths 1 s. ClampForever holds the last frame, so a
		// dead enemy keeps its final pose.
		foreach (string n in new[] { "falldown", "standup", "death1", "death2" }) Clip(anim, n, n.StartsWith("death") ? 1f : 0.5f, WrapMode.ClampForever);
		var hit = root.AddComponent<AI_A_GetHitDirectional>();
		hit.animation = anim;
		// Only the left-side hurt clips are handed over by name.
		hit.hurtAnimationsLeft = Arr("gethitleft1", "gethitleft2");
		var stun = root.AddComponent<AI_A_GetStunned>();
		stun.animation = anim;
		// Stun needs the NavigationEntity from EnemyBase, so this method must follow it.
		stun.navigationEntity = root.GetComponent<NavigationEntity>();
		stun.fallDownAnimation = "falldown";
		stun.standUpAnimation = "standup";
		// The get-hit behaviour chooses between the directional hit and the stun actions made
		// above.
		getHit = root.AddComponent<AI_B_GetHit>();
		getHit.getHit = hit;
		getHit.getStunned = stun;
		getHit.characterEvents = events;
		dead = root.AddComponent<AI_B_Dead>();
		dead.characterEvents = events;
		dead.animations = anim;
		// One of the two death clips made above, by name.
		dead.deathAnimations = Arr("death1", "death2");
	}

	/// <summary>
	/// The melee soldier of the waves (a prefab): it looks at the player within 12, chases him from 12 (16 once chasing)
	/// down to 1.8, strikes (0.8 s, lethal 0.3..0.5) with a 1.5 +- 0.5 s cooldown; hit, stun and death reactions.
	/// </summary>
	public static GameObject MeleeEnemyPrefab() {
		// Returns the cached root; the fields below are set only on the first call.
		if (meleeEnemy != null) return meleeEnemy;
		CharacterEvents events;
		Animation anim;
		CombatDamageCollider damage;
		GameObject root = EnemyBase("Soldier", true, 30, out events, out anim, out damage);
		// Cached as soon as it exists, before the rest of the set-up.
		meleeEnemy = root;
		root.GetComponent<AI_A_Flocking>().enableFlocking = true;
		// A single modifier on the damage collider's object: the player's attack multiplier.
		damage.modifiers = new DamageModifier[] { damage.gameObject.AddComponent<PlayerAttackMultiplierModifier>() };
		var th = root.AddComponent<AI_I_Thresholds>();
		// Four thresholds: 12, 12, 1.8 and 16. The Minotaur uses 20, 20, 2.5 and 25.
		th.thresholds = Arr(Th(ThresholdType.NONE, 12), Th(ThresholdType.LOOK_RANGE_SQR, 12), Th(ThresholdType.MELEE_RANGE, 1.8f),
			Th(ThresholdType.MELEE_RANGE_BACKOFF_SQR, 16));
		var travel = root.AddComponent<AI_A_TravelByAcceleration>();
		travel.maxMoveSpeed = 3f;
		travel.acceleration = 8f;
		// The weapon sits 1 up and 1 forward, with a 0.8 sphere and 5 damage, which is half the
		// Minotaur's fists.
		var weapon = EnemyWeapon(root, "Weapon", new Vector3(0, 1, 1), 0.8f, 5, events);
		AttackClips(anim, weapon.gameObject, 0.8f, 0.3f, 0.5f, "attack1", "attack2");
		var attack = root.AddComponent<AI_A_AttackMelee>();
		attack.animation = anim;
		MovementClips(root, anim);
		AI_B_Dead dead;
		AI_B_GetHit getHit;
		EnemyReactions(root, anim, events, out dead, out getHit);
		// Set after EnemyReactions, which adds the stun action.
		root.GetComponent<AI_A_GetStunned>().stunTime = 1.5f;
		// Ordered as the prioritizer receives them, from death down to idle. Strike gets a 1.5 s
		// cooldown.
		root.GetComponent<AI_BehaviourPrioritizer>().behaviours = Arr<AI_Behaviour>(dead, getHit, Strike(root, th, attack, 1.5f), Chase(root, th, travel), Idle(root, th));
		// Called last, after every child exists.
		SetLayer(root, EnemyLayer);
		return root;
	}

	/// <summary>
	/// With coolDownVariation 0.5, the soldier's 1.5 s gives 1.0 to 2.0 s between strikes, and the
	/// Minotaur's 2 s gives 1.5 to 2.5 s.
	/// </summary>
	static AI_B_StrikeTarget Strike(GameObject root, AI_I_Thresholds th, AI_A_AttackMelee attack, float coolDown) {
		var s = root.AddComponent<AI_B_StrikeTarget>();
		s.ranges = th;
		s.targeting = root.GetComponent<AI_I_Targets>();
		s.targetStates = root.GetComponent<AI_I_TargetStates>();
		s.attacking = attack;
		s.coolDown = coolDown;
		s.coolDownVariation = 0.5f;
		return s;
	}

	/// <summary>
	/// Pulls focus, velocity monitor and targeting from the root, so the root must already hold
	/// EnemyBase's parts.
	/// </summary>
	static AI_B_MoveToTarget Chase(GameObject root, AI_I_Thresholds th, AI_A_Travel travel) {
		var m = root.AddComponent<AI_B_MoveToTarget>();
		m.travelling = travel;
		m.focus = root.GetComponent<AI_A_FocusOn>();
		m.thresholds = th;
		m.velocityMonitor = root.GetComponent<VelocityMonitor>();
		m.targeting = root.GetComponent<AI_I_Targets>();
		m.targetStates = root.GetComponent<AI_I_TargetStates>();
		m.dotThreshold = 0.5f;
		return m;
	}

	/// <summary>
	/// Idle shares the same thresholds and focus as chasing.
	/// </summary>
	static AI_B_IdleWithFocus Idle(GameObject root, AI_I_Thresholds th) {
		var i = root.AddComponent<AI_B_IdleWithFocus>();
		i.focus = root.GetComponent<AI_A_FocusOn>();
		i.thresholds = th;
		i.targeting = root.GetComponent<AI_I_Targets>();
		return i;
	}

	/// <summary>
	/// The Minotaur at `at` facing -x (120 health, player hits x2): 4 hits fill its rage (taunt, then a lethal 3 s charge along x);
	/// charging into a wall sticks it for 2 s (hits x10); a player on its head is butted off; its death raises MinotaurDead.
	/// </summary>
	public static GameObject Minotaur(Vector3 at) {
		CharacterEvents events;
		Animation anim;
		CombatDamageCollider damage;
		// Unlike the soldier, the Minotaur is not a prefab; it is built directly in the scene.
		GameObject root = EnemyBase("Minotaur", false, 120, out events, out anim, out damage);
		var th = root.AddComponent<AI_I_Thresholds>();
		th.thresholds = Arr(Th(ThresholdType.NONE, 20), Th(ThresholdType.LOOK_RANGE_SQR, 20), Th(ThresholdType.MELEE_RANGE, 2.5f),
			Th(ThresholdType.MELEE_RANGE_BACKOFF_SQR, 25));
		var travel = root.AddComponent<AI_A_TravelByAcceleration>();
		travel.maxMoveSpeed = 6f;
		travel.acceleration = 10f;
		// The fists sit 1.2 up and 1.5 forward, with radius 1 and 10 damage. AttackClips below
		// makes them lethal from 0.4 to 0.6 s of each 1 s attack.
		var weapon = EnemyWeapon(root, "Fists", new Vector3(0, 1.2f, 1.5f), 1f, 10, events);
		AttackClips(anim, weapon.gameObject, 1f, 0.4f, 0.6f, "attack1", "attack2");
		var attack = root.AddComponent<AI_A_AttackMelee>();
		attack.animation = anim;
		MovementClips(root, anim);
		AI_B_Dead dead;
		AI_B_GetHit getHit;
		EnemyReactions(root, anim, events, out dead, out getHit);
		// Only the Minotaur sets this; the soldier keeps the default.
		getHit.chanceAtHitResponse = 0.3f;
		// One AudioPlayer shared by the rage roar and the stuck sounds.
		var audio = root.AddComponent<AudioPlayer>();

		var push = Obj("Push", root.transform).AddComponent<BoxCollider>();
		// A 1.6 x 3 x 1.6 box centred 1.5 up, spanning from the feet to 3 up. It is handed to the
		// rage action.
		push.size = new Vector3(1.6f, 3f, 1.6f);
		push.center = Vector3.up * 1.5f;
		var wall = root.AddComponent<AI_I_WallCheck>();
		// The wall check and CharacterMinotaurDead both use the ground mask as their wall layers.
		wall.wallLayers = 1 << GroundLayer;
		Clip(anim, "Taunt", 1.5f, WrapMode.Once);
		Clip(anim, "Charge", 0.6f, WrapMode.Loop);
		var rage = root.AddComponent<AI_A_Rage>();
		// A second weapon on the same root, with 40 damage and radius 1.2. No clip events drive
		// it; it is given to the rage action.
		rage.rageAttackCollider = EnemyWeapon(root, "Horns", new Vector3(0, 1.5f, 1.2f), 1.2f, 40, events);
		rage.pushCollider = push;
		rage.rageSounds = Arr(SoundAsset("MinotaurRoar", 1f));
		rage.audioPlayer = audio;
		rage.animations = anim;
		var bRage = root.AddComponent<AI_B_Rage>();
		// The rage meter is made here and shared with the HitRageConverter below.
		bRage.rageMeter = root.AddComponent<RageMeter>();
		bRage.targeting = root.GetComponent<AI_I_Targets>();
		bRage.wallCheck = wall;
		bRage.rage = rage;
		bRage.mover = travel;
		bRage.focus = root.GetComponent<AI_A_FocusOn>();
		// The charge lasts 3 s; the Taunt clip lasts 1.5 s and the Charge clip loops every 0.6 s.
		bRage.duration = 3f;

		// 2 s, held on its last frame like the death clips.
		Clip(anim, "Stuck", 2f, WrapMode.ClampForever);
		var stuck = root.AddComponent<AI_A_GetStuck>();
		stuck.audioPlayer = audio;
		stuck.stuckSounds = Arr(SoundAsset("MinotaurStuck"));
		stuck.animation = anim;
		stuck.stuckAnimations = Arr("Stuck");
		// Stuck watches the same travel and wall check as rage, plus the velocity monitor from
		// EnemyBase.
		var bStuck = root.AddComponent<AI_B_GetStuck>();
		bStuck.characterEvents = events;
		bStuck.velocityMonitor = root.GetComponent<VelocityMonitor>();
		bStuck.wallCheck = wall;
		bStuck.travelling = travel;
		bStuck.stuckAction = stuck;
		// The spank modifier reads the stuck action. It is listed after the player multiplier, so
		// both apply to a hit on a stuck Minotaur.
		var spank = damage.gameObject.AddComponent<MinotaurSpankModifier>();
		spank.stuckAction = stuck;
		damage.modifiers = new DamageModifier[] { damage.gameObject.AddComponent<PlayerAttackMultiplierModifier>(), spank };
		// Shake and dust both follow the same stuck action.
		var shake = root.AddComponent<StuckShake>();
		shake.stuckAction = stuck;
		var dust = root.AddComponent<StuckDust>();
		dust.stuckAction = stuck;
		dust.dustEffect = Effect("StuckDust");
		var rageConv = root.AddComponent<HitRageConverter>();
		rageConv.events = events;
		rageConv.rageMeter = bRage.rageMeter;
		// Hits reported on the events fill the meter, except for the two behaviours listed here.
		rageConv.ignoreRageBehaviours = Arr<AI_Behaviour>(bRage, bStuck);

		GameObject head = Obj("Head", root.transform);
		// The head trigger sits 3.2 up, just above the 3-high push box, and is 0.6 deep.
		head.transform.localPosition = Vector3.up * 3.2f;
		var headBox = head.AddComponent<BoxCollider>();
		headBox.size = new Vector3(1.6f, 0.6f, 1.6f);
		headBox.isTrigger = true;
		var butt = root.AddComponent<AI_A_AttackMinotaurUpwards>();
		butt.animation = anim;
		butt.attackAnimations = Arr("headbutt");
		var headWeapon = EnemyWeapon(root, "HeadButt", new Vector3(0, 3.2f, 0), 1f, 10, events);
		// EnemyWeapon set melee; this replaces it so the hit is typed as a head toss.
		headWeapon.weapon.damageType = DamageType.minotaur_headtoss;
		// The clip name must match the string given to attackAnimations above; order of creation
		// does not matter.
		Clip(anim, "headbutt", 0.8f, WrapMode.Once);
		var onHead = root.AddComponent<AI_B_StrikeTargetOnMyHead>();
		onHead.onTopChecker = head.AddComponent<AI_I_PlayerOnTop>();
		onHead.attacking = butt;
		onHead.headbuttCollider = headWeapon;

		var mdead = root.AddComponent<CharacterMinotaurDead>();
		mdead.characterEvents = events;
		mdead.wallLayers = 1 << GroundLayer;
		// Death first, then stuck, head-butt, rage and get-hit, ahead of the same strike, chase
		// and idle tail the soldier uses, with a 2 s cooldown.
		root.GetComponent<AI_BehaviourPrioritizer>().behaviours = Arr<AI_Behaviour>(dead, bStuck, onHead, bRage, getHit, Strike(root, th, attack, 2f), Chase(root, th, travel), Idle(root, th));
		// Placed and turned last; the children were set with local positions, so they follow the
		// root.
		root.transform.position = at;
		root.transform.rotation = Quaternion.LookRotation(Vector3.left);
		SetLayer(root, EnemyLayer);
		return root;
	}

	/// <summary>
	/// The enemies part's pieces of "2. Level": a tent behind the start (x=-2, z=2), the running Kronos far behind, the navigation
	/// mesh over the arenas (x 72..120, z -12..12); returns the blocker of the polygon at the wave barrier (x=88).
	/// </summary>
	public static BlockNavMeshPolygon EnemyPieces() {
		Tent(new Vector3(-2, 0, 2));
		SpiceUpKronos(new Vector3(60, 0, 80));
		// 12 columns and 6 rows of 4-unit squares from (72, -12) cover x 72 to 120 and z -12 to
		// 12.
		NavMesh(new Vector3(72, 0, -12), 12, 6, 4);
		// (90, 2) falls in column (90 - 72) / 4 = 4.5 and row (2 + 12) / 4 = 3.5, which is polygon
		// Poly4_3, spanning x 88 to 92 and z 0 to 4.
		return NavBlocker(new Vector3(90, 0, 2));
	}

	/// <summary>
	/// A child ParticleEmitter; `emit` decides whether it starts on.
	/// </summary>
	static ParticleEmitter Emitter(string name, Transform parent, bool emit) {
		var e = Obj(name, parent).AddComponent<ParticleEmitter>();
		e.emit = emit;
		return e;
	}

	/// <summary>A tent (its events, crackle, fire target) held by two flammable pegs of 5 health; a dead peg spawns a burning tent.</summary>
	public static GameObject Tent(Vector3 at) {
		GameObject root = Obj("Tent");
		root.transform.position = at;
		var events = root.AddComponent<CharacterEvents>();
		var tent = root.AddComponent<Tent>();
		tent.characterEvents = events;
		tent.fireCrackleSound = SoundAsset("FireCrackle", 2f);
		tent.fireCracklePlayer = root.AddComponent<AudioPlayer>();
		root.AddComponent<FireTarget>();
		Mesh(root);
		// One burning-tent prefab per Tent call, shared by both pegs.
		GameObject burn = Host.Prefab(Obj("BurningTent"));
		var bt = burn.AddComponent<BurningTent>();
		bt.fireFx = Emitter("Fire", burn.transform, true).gameObject;
		bt.smoulderFx = Emitter("Smoulder", burn.transform, true).gameObject;
		bt.fireLight = burn.AddComponent<ManagedLight>();
		bt.fireLight.managedLight = burn.AddComponent<Light>();
		bt.burnTime = 3f;
		for (int i = 0; i < 2; i++) {
			GameObject peg = Obj("TentPeg" + i, root.transform);
			// i * 2 - 1 puts the pegs at local x -1 and 1, both 1.5 in front of the tent.
			peg.transform.localPosition = new Vector3(i * 2 - 1, 0, -1.5f);
			var pe = peg.AddComponent<CharacterEvents>();
			var st = peg.AddComponent<CharacterStatus>();
			st.characterEvents = pe;
			st.health = st.maxHealth = 5;
			var box = peg.AddComponent<BoxCollider>();
			box.size = new Vector3(0.5f, 1.2f, 0.5f);
			box.center = Vector3.up * 0.6f;
			// A trigger with a kinematic body, like the enemies' damage colliders, so attacks on a
			// peg are reported through its own CharacterEvents.
			box.isTrigger = true;
			peg.AddComponent<Rigidbody>().isKinematic = true;
			peg.AddComponent<CombatDamageCollider>().characterEvents = pe;
			peg.AddComponent<Combatant>().faction = CombatFaction.enemy;
			var fp = peg.AddComponent<FlammableTentPeg>();
			fp.characterEvents = pe;
			// Each peg has its own events and health, and is linked to the tent's events as its
			// master.
			fp.masterCharacterEvents = events;
			fp.burnPrefab = burn;
		}
		SetLayer(root, EnemyLayer);
		return root;
	}

	/// <summary>A fireball's impact (a prefab): a random boom and a camera shake fading out over 35 units.</summary>
	public static GameObject FireballImpactPrefab() {
		GameObject go = Host.Prefab(Obj("FireballImpact"));
		var fi = go.AddComponent<FireballImpact>();
		fi.audioPlayer = go.GetComponent<AudioPlayer>();
		// Each call makes new sound assets and a new prefab, so two Chimera entrances get two
		// impact prefabs.
		fi.audioAssets = Arr(SoundAsset("FireballBoom1", 1f), SoundAsset("FireballBoom2", 1f));
		go.AddComponent<ParticleSystem>();
		return go;
	}

	/// <summary>The titan Kronos in the background, his run clip sped up tenfold.</summary>
	static void SpiceUpKronos(Vector3 at) {
		GameObject kronos = Obj("Kronos");
		kronos.transform.position = at;
		var anim = Obj("Model", kronos.transform).AddComponent<Animation>();
		// The 2 s looping Run clip is also set as the default clip.
		anim.clip = Clip(anim, "Run", 2f, WrapMode.Loop);
		var spice = kronos.AddComponent<SpiceUpKronos>();
		spice.kronos = kronos;
		spice.animations = Arr("Run");
	}

	/// <summary>A boss whose entrance starts once it is in the scene, at `at`: hidden body, its clips, start/end points 6 units apart along -x.</summary>
	static T Entrance<T>(string name, Vector3 at, bool prefab, params string[] clips) where T : AI_A_SpawnSequence {
		GameObject root = prefab ? Host.Prefab(Obj(name)) : Obj(name);
		root.transform.position = at;
		// Faces -x, as the Minotaur does.
		root.transform.rotation = Quaternion.LookRotation(Vector3.left);
		root.AddComponent<Combatant>().faction = CombatFaction.enemy;
		GameObject model = Obj("Model", root.transform);
		model.AddComponent<LimbLookup>().limbs = new List<LimbLookup.Limb>();
		var anim = model.AddComponent<Animation>();
		// Clips whose names end in "Spawn" hold their last frame; all others loop. "Ground-Spawn"
		// clamps, while "Cyclops-Walking" and "Ground-Idle" loop.
		foreach (string c in clips) Clip(anim, c, 1f, c.EndsWith("Spawn") ? WrapMode.ClampForever : WrapMode.Loop);
		var body = Mesh(Obj("Body", model.transform));
		// The body starts hidden.
		body.enabled = false;
		// The sequence sits on the Model child, so callers reach the root and the points through
		// seq.transform.parent.
		var seq = model.AddComponent<T>();
		// For at = (100, 0, 0), Start is at (103, -2, 0) and End at (97, 0, 0): 6 apart in x, with
		// Start 2 lower.
		Point("Start", root.transform, at + Vector3.right * 3 + Vector3.down * 2);
		Point("End", root.transform, at + Vector3.left * 3);
		return seq;
	}

	/// <summary>The Cyclops' entrance: a 4 s walk from its start to its end point, a 2 s attack, control back to the player.</summary>
	public static AI_A_SpawnSequence_Cyclops Cyclops(Vector3 at, bool prefab = false) {
		var seq = Entrance<AI_A_SpawnSequence_Cyclops>("Cyclops", at, prefab, "Cyclops-Walking", "Cyclops-Attack");
		seq.combatant = seq.transform.parent.GetComponent<Combatant>();
		seq.renderer = seq.GetComponentInChildren<Renderer>();
		seq.graphic = seq.transform;
		// The names must match the Point names Entrance used.
		seq.startPosition = seq.transform.parent.Find("Start");
		seq.endPosition = seq.transform.parent.Find("End");
		seq.animation = seq.GetComponent<Animation>();
		// 3 for the Cyclops against 2 for the Chimera.
		seq.threatLevelAfterSpawn = 3f;
		return seq;
	}

	/// <summary>The ground Chimera's entrance: shakes, a burst of fire, a 0.75 s leap in slow motion, then control back.</summary>
	public static AI_A_SpawnSequence_Chimera ChimeraEntrance(Vector3 at, bool prefab = false) {
		var seq = Entrance<AI_A_SpawnSequence_Chimera>("GroundChimera", at, prefab, "Ground-Spawn", "Ground-Idle");
		seq.combatant = seq.transform.parent.GetComponent<Combatant>();
		seq.renderer = seq.GetComponentInChildren<Renderer>();
		seq.graphic = seq.transform;
		seq.startPosition = seq.transform.parent.Find("Start");
		seq.endPosition = seq.transform.parent.Find("End");
		// The fire burst appears at the start point, where the leap begins.
		seq.effectPosition = seq.startPosition;
		seq.appearPrefab = FireballImpactPrefab();
		seq.animation = seq.GetComponent<Animation>();
		seq.threatLevelAfterSpawn = 2f;
		return seq;
	}

	/// <summary>A fireball cutscene: the camera crosses to a spot looking at `at`; destroying it (SafeDestroy) hands control back.</summary>
	public static CutsceneFireball CutsceneFireball(Vector3 at) {
		var cf = Obj("CutsceneFireball").AddComponent<CutsceneFireball>();
		cf.transform.position = at;
		// The spot is 6 to -x, 4 up and 10 to -z of `at`, and looks back at it.
		cf.cameraScript = Spot("FireballSpot", at + new Vector3(-6, 4, -10), at);
		return cf;
	}

	/// <summary>A navigation mesh of cols x rows square polygons of `size` from `corner` (min x, min z), sharing their corner points.</summary>
	public static NavigationMesh NavMesh(Vector3 corner, int cols, int rows, float size) {
		GameObject root = Obj("NavigationMesh");
		// (cols+1) x (rows+1) shared points. The 12 x 6 mesh from EnemyPieces makes 91 points and
		// 72 polygons.
		var corners = new Transform[cols + 1, rows + 1];
		for (int x = 0; x <= cols; x++)
			for (int z = 0; z <= rows; z++) corners[x, z] = Point("V" + x + "_" + z, root.transform, corner + new Vector3(x * size, 0, z * size));
		// Each polygon takes four shared corners going round its square, so neighbouring polygons
		// hold the same Transforms on their common edge.
		for (int x = 0; x < cols; x++)
			for (int z = 0; z < rows; z++)
				Obj("Poly" + x + "_" + z, root.transform).AddComponent<NavigationPolygon>().vertices =
					Arr(corners[x, z], corners[x + 1, z], corners[x + 1, z + 1], corners[x, z + 1]);
		// Added after all polygons exist under the root.
		return root.AddComponent<NavigationMesh>();
	}

	/// <summary>A polygon blocker (for navigators of layer 1) at `at`.</summary>
	public static BlockNavMeshPolygon NavBlocker(Vector3 at) {
		var b = Obj("NavBlocker").AddComponent<BlockNavMeshPolygon>();
		b.transform.position = at;
		return b;
	}

	/// <summary>A walker on the navigation mesh: it paths (A*) to what MoveTo gives it and walks there at 4 u/s.</summary>
	public static AI_A_TravelTransform Traveller(Vector3 at) {
		GameObject root = Obj("Traveller");
		root.transform.position = at;
		root.AddComponent<LimbLookup>().limbs = new List<LimbLookup.Limb>();
		root.AddComponent<AI_A_Grounding>().surfaceLayers = 1 << GroundLayer;
		var t = root.AddComponent<AI_A_TravelTransform>();
		// The navigation entity, pathing and focus are made here and given straight to the travel
		// action; only the LimbLookup is left empty.
		t.navigationEntity = root.AddComponent<NavigationEntity>();
		t.pathing = root.AddComponent<AI_I_Pathing>();
		t.focusOn = root.AddComponent<AI_A_FocusOn>();
		return t;
	}

	/// <summary>
	/// A flying Chimera at `at` (40 health): registered with the ChimeraControl; when picked and off screen it flies into
	/// view, breathes fire (a projectile each 0.5 s) at the player's torso for 3 s and flies off behind the camera.
	/// </summary>
	public static GameObject Chimera(Vector3 at, bool prefab = false) {
		Layers();
		// Built by hand rather than with EnemyBase, so it has no damage collider, blood,
		// thresholds or brain prioritizer.
		GameObject root = prefab ? Host.Prefab(Obj("Chimera")) : Obj("Chimera");
		var events = root.AddComponent<CharacterEvents>();
		var status = root.AddComponent<CharacterStatus>();
		status.characterEvents = events;
		status.health = status.maxHealth = 40;
		var combatant = root.AddComponent<Combatant>();
		combatant.faction = CombatFaction.enemy;
		root.AddComponent<LimbLookup>().limbs = new List<LimbLookup.Limb>();
		root.AddComponent<Character>().rename = true;
		var chimera = root.AddComponent<Chimera>();
		chimera.combatant = combatant;
		chimera.characterEvents = events;
		chimera.renderer = Mesh(root);
		var anim = Obj("Model", root.transform).AddComponent<Animation>();
		Clip(anim, "Air-Idle", 1f, WrapMode.Loop);
		Clip(anim, "Air-BreathFire", 1f, WrapMode.Loop);
		var audio = root.AddComponent<AudioPlayer>();
		// The roar is shared by moving into view and firing while flying.
		var roar = root.AddComponent<CharacterAttackSounds>();
		roar.audioPlayer = audio;
		roar.attackSounds.Add(SoundAsset("ChimeraRoar", 1f));
		var view = root.AddComponent<AI_A_ChimeraMoveIntoView>();
		view.groundLayers = 1 << GroundLayer;
		view.attackSounds = roar;
		view.rootTransform = root.transform;
		// The attack distance is 20, and the Chimera keeps at least 3 above the ground.
		view.attackDistance = 20;
		view.minDistanceToGround = 3;
		var fly = root.AddComponent<AI_A_Fly>();
		fly.terrainLayers = 1 << GroundLayer;
		fly.animation = anim;

		GameObject mouth = Obj("Mouth", root.transform);
		mouth.transform.localPosition = new Vector3(0, 0.5f, 1.5f);
		var fm = mouth.AddComponent<ChimeraFireMouth>();
		fm.damage = 4;
		fm.damageType = DamageType.environmental;
		// Both mouth emitters start off; flames leave at 15 and smoke at 8 along the mouth's
		// forward.
		fm.referenceEmitter = Emitter("Flames", mouth.transform, false);
		fm.referenceEmitter2 = Emitter("Smoke", mouth.transform, false);
		fm.referenceEmitter.localVelocity = Vector3.forward * 15;
		fm.referenceEmitter2.localVelocity = Vector3.forward * 8;
		fm.emitters = Arr(fm.referenceEmitter, fm.referenceEmitter2);
		GameObject proj = Host.Prefab(Obj("FireProjectile"));
		// Two bits ORed together, so a projectile hits either the player's layer or the ground.
		proj.AddComponent<FireProjectile>().impactLayers = (1 << PlayerLayer) | (1 << GroundLayer);
		fm.fireProjectilePrefab = proj;
		GameObject impact = Host.Prefab(Obj("FireGroundImpact"));
		var gi = impact.AddComponent<FireGroundImpact>();
		gi.emitters = Arr(Emitter("Fire", impact.transform, false));
		gi.light = impact.AddComponent<Light>();
		fm.impactEffectPrefab = impact;
		var flying = root.AddComponent<AI_A_FireAtTargetFlying>();
		flying.fireMouth = fm;
		flying.animation = anim;
		flying.attackSounds = roar;
		var hover = root.AddComponent<AI_A_FireAtPlayer_Hovering>();
		hover.animation = anim;
		hover.fireAtTarget = flying;
		hover.targetLimbName = "Torso";
		// Moved last, like the Minotaur; children were placed locally.
		root.transform.position = at;
		SetLayer(root, EnemyLayer);
		return root;
	}

	/// <summary>The arena's chimera wave: flying chimeras spawned at `at` (in view, so they get ready once they fly off), no extras.</summary>
	public static AttackWave ChimeraWave(Transform arena, params Vector3[] at) {
		// The Chimera is built as a prefab at the origin, and only its Combatant is handed to the
		// wave.
		return Wave("ChimeraWave", arena, Chimera(Vector3.zero, true).GetComponent<Combatant>(), at);
	}

	/// <summary>A wave of `prefab` spawned once at each of `at`, turned as the prefab is, no extras.</summary>
	public static AttackWave Wave(string name, Transform arena, Combatant prefab, params Vector3[] at) {
		var wave = Obj(name, arena).AddComponent<AttackWave>();
		wave.combatantPrefab = prefab;
		// The whole first batch equals the number of points, and with 0 no extras are spawned.
		wave.spawnAtStart = at.Length;
		wave.spawnExtrasWhenLessThan = 0;
		var group = Obj(name + "Spawns", arena).AddComponent<NewSpawnGroup>();
		group.spawnPoints = new Transform[at.Length];
		for (int i = 0; i < at.Length; i++) {
			// Names count from 1: ChimeraWave(arena, a, b) gives ChimeraWaveSP1 and
			// ChimeraWaveSP2, with spawnAtStart 2.
			group.spawnPoints[i] = Point(name + "SP" + (i + 1), group.transform, at[i]);
			group.spawnPoints[i].rotation = prefab.transform.rotation;
		}
		// The first batch and any extras draw from the same group.
		wave.spawnFirstBatchFrom = wave.spawnExtrasFrom = group;
		return wave;
	}
}
