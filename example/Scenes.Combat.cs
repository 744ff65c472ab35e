// The player's weapons and special attacks, its hit reactions, pickups and a plain target foe (the combat part).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The static constructor runs before the first use of any Scenes member, so equipPlayer
	/// already holds EquipPlayer by the time any other Scenes code reads it.
	/// </summary>
	static Scenes() { equipPlayer = EquipPlayer; }
	/// <summary>
	/// Must stay within 0..31: AttackLayer's loop covers exactly 32 layers, and the code builds
	/// masks from layers as 1 &lt;&lt; layer.
	/// </summary>
	public const int PlayerAttackLayer = 14;

	/// <summary>The area attacks' layer (force field, earthquake): it touches only the enemies' colliders.</summary>
	static void AttackLayer(GameObject go) {
		// AttackLayer is called twice per EquipPlayer (field damage and quake damager), so this
		// name and the collision table below are set again each time with the same values.
		LayerMask.Host_SetLayer(PlayerAttackLayer, "PlayerAttack");
		// The third argument is "ignore". Only i == EnemyLayer passes false, so that pair is
		// explicitly made to collide. Every other layer, including 14 itself, is ignored, so two
		// area-attack objects never touch each other.
		for (int i = 0; i < 32; i++) Physics.IgnoreLayerCollision(PlayerAttackLayer, i, i != EnemyLayer);
		// Runs after the collision table is set up.
		SetLayer(go, PlayerAttackLayer);
	}

	/// <summary>
	/// Gives a new player prefab root its combatant, damage collider (its CharacterController; block and force field
	/// modifiers), hit reactions, targeting and weapons: Select1 sword, Select2 bow, Select3 lightning, Select4 force
	/// field, Select5 arrow storm, Select6 earthquake; Fire1 uses the current one, Block blocks. Their clips carry the
	/// timed actions as events.
	/// </summary>
	static void EquipPlayer(GameObject root) {
		// The root must already carry CharacterEvents, a "Model" child with Animation and
		// LimbLookup, and Model/Pelvis/RightHand. If any is missing, Find or GetComponent yields
		// null and the next line that uses it throws.
		var events = root.GetComponent<CharacterEvents>();
		Transform model = root.transform.Find("Model");
		Animation anim = model.GetComponent<Animation>();
		var limbs = model.GetComponent<LimbLookup>();
		Transform pelvis = model.Find("Pelvis"), hand = pelvis.Find("RightHand");
		// Appends to the prefab's existing limbs list rather than replacing it as TargetFoe does.
		// The weapon bone sits 0.3 ahead of the hand, and the torso bone 0.4 above the pelvis.
		limbs.limbs.Add(new LimbLookup.Limb { name = "weapon_right", bone = Bone("weapon_right", hand, new Vector3(0, 0, 0.3f)).transform });
		limbs.limbs.Add(new LimbLookup.Limb { name = "Torso", bone = Bone("Torso", pelvis, Vector3.up * 0.4f).transform });
		var combatant = root.AddComponent<Combatant>();
		combatant.faction = CombatFaction.player;
		combatant.combatantType = CombatantType.PlayerCharacter;
		var combat = root.GetComponent<CharacterCombatController>();
		var audio = root.GetComponent<AudioPlayer>();
		var storage = root.GetComponent<AmmoStorage>();
		// Assumes startingAmmo has at least two entries; indexes 0 and 1 regenerate over 30 and
		// 20.
		storage.startingAmmo[0].regenerationTime = 30;
		storage.startingAmmo[1].regenerationTime = 20;
		// These clip names are the ones Reactions hands to CharacterHitResponse, so both must keep
		// the same spelling.
		HitClips(anim);
		Clip(anim, "Defend", 1f, WrapMode.Loop);

		// The damage collider sits on the root itself, and disableColliderOnDeath is false, so the
		// collider is kept after death.
		var cdc = root.AddComponent<CombatDamageCollider>();
		cdc.characterEvents = events;
		cdc.disableColliderOnDeath = false;
		var block = root.AddComponent<BlockingDamageModifier>();
		block.combatController = combat;
		// Hits are scaled while blocking: a 10-point melee hit becomes 2 and a ballistic hit
		// becomes 0. Environmental damage has no entry here.
		block.multipliers = new[] { new DamageMultiplier { damageType = DamageType.melee, multiplier = 0.2f },
			new DamageMultiplier { damageType = DamageType.ballistic, multiplier = 0f } };
		// The ForceField is created now so it can be listed as a modifier. Field() configures this
		// same component later, when the weapons are built.
		var field = root.AddComponent<ForceField>();
		// Modifiers are listed block first, then field.
		cdc.modifiers = new DamageModifier[] { block, field };
		// TargetFoe uses the same reaction setup, so a change there affects both the player and
		// every foe.
		Reactions(root, events, audio, model);
		var tossed = root.AddComponent<CharacterTossed>();
		tossed.groundedChecker = root.GetComponent<CharacterGroundedChecker>();
		tossed.surfaceLayers = 1 << GroundLayer;
		root.AddComponent<CharacterKnockBack>();
		var swoosh = root.AddComponent<CharacterWeaponSounds>();
		swoosh.audioPlayer = audio;
		swoosh.swooshSounds = new List<AudioAsset> { SoundAsset("Swoosh") };
		var shout = root.AddComponent<CharacterAttackSounds>();
		shout.audioPlayer = audio;
		shout.attackSounds.Add(SoundAsset("AttackShout"));
		// One targeting component is shared by Bow and Storm. It searches up to range 5 and treats
		// platform-layer geometry as obstacles.
		var targeting = root.AddComponent<PlayerTargeting>();
		targeting.maxTargetRange = 5;
		targeting.straightDotLimit = 0.3f;
		targeting.obstacleLayers = 1 << PlatformLayer;

		// The sword is built first because combat.sword needs the same instance as weapons[0]. The
		// array order follows the Select1..Select6 buttons the builders assign.
		WeaponDescription sword = Sword(root, events, anim);
		combat.sword = sword;
		// Field gets the ForceField added above, so the damage modifier and the special attack
		// share one component.
		combat.weapons = new[] { sword, Bow(root, anim, storage, targeting), Lightning(root, anim, storage, hand),
			Field(root, anim, storage, field, hand), Storm(root, anim, storage, targeting, combatant), Quake(root, anim, storage) };
		// This runs before the two re-layerings below, so their layers are the last ones written.
		SetLayer(root, PlayerLayer);
		SetLayer(sword.transform.Find("Blade").gameObject, 0); // the blade hits foes and urns, not the volumes only the body enters
		// The path resolves because Weapon names its object "ForceField" under the root, and Field
		// puts "FieldDamage" under that object.
		AttackLayer(root.transform.Find("ForceField/FieldDamage").gameObject);
	}

	/// <summary>The hit, stun and get-up clips.</summary>
	static void HitClips(Animation anim) {
		// The hit and get-up clips play once over 0.4 s. Stun clamps on its last frame until
		// another clip replaces it.
		foreach (string c in new[] { "Hit1", "Hit2", "GetUp" }) Clip(anim, c, 0.4f, WrapMode.Once);
		Clip(anim, "Stun", 0.5f, WrapMode.ClampForever);
	}

	/// <summary>What a hit does to a character: hit/stun clips, flash, blood or block effect, sounds, fire.</summary>
	static void Reactions(GameObject root, CharacterEvents events, AudioPlayer audio, Transform model) {
		var resp = root.AddComponent<CharacterHitResponse>();
		// These names must match clips HitClips has put on the model's Animation. Both EquipPlayer
		// and TargetFoe call HitClips for that.
		resp.hitAnimations = new[] { "Hit1", "Hit2" };
		resp.stunAnimation = "Stun";
		resp.getupAnimation = "GetUp";
		var flash = root.AddComponent<CharacterHitFlash>();
		flash.characterEvents = events;
		// The model needs a "Body" child with a Renderer. TargetFoe makes one through Mesh, while
		// the player prefab must already have one.
		flash.renderer = model.Find("Body").GetComponent<Renderer>();
		var glow = new Material(Shader.Find("Glow")) { name = "HitGlow" };
		// The glow material gets a reddish fresnel colour (_FresCol).
		glow.SetVector("_FresCol", new Vector4(1, 0.3f, 0.2f, 1));
		flash.glowMaterials = new[] { glow };
		// DamageResult.Ignored is the one result listed here.
		flash.ignoreDamageResults = new[] { DamageResult.Ignored };
		var fx = root.AddComponent<CharacterImpactEffects>();
		fx.characterEvents = events;
		fx.bloodEffect = root.AddComponent<CharacterImpactBlood>();
		fx.bloodEffect.blood = Effect("BloodHit");
		fx.bloodEffect.owner = root.transform;
		fx.blockEffect = root.AddComponent<CharacterImpactBlock>();
		fx.blockEffect.blockEffect = Effect("BlockSparks");
		var sounds = root.AddComponent<CharacterImpactSounds>();
		sounds.characterEvents = events;
		sounds.audioPlayer = audio;
		// Builds one sound set per damage type, with names taken from the enum's text: melee gives
		// "Impact_melee" and "Block_melee". This relies on the set's impactSounds and blockSounds
		// lists being non-null when constructed.
		foreach (DamageType t in new[] { DamageType.melee, DamageType.ballistic, DamageType.environmental }) {
			var set = new CharacterImpactSoundSet { damageType = t };
			set.impactSounds.Add(SoundAsset("Impact_" + t));
			set.blockSounds.Add(SoundAsset("Block_" + t));
			sounds.impactSoundSets.Add(set);
		}
		var fire = root.AddComponent<CharacterOnFire>();
		fire.characterEvents = events;
		GameObject flames = Obj("Flames", root.transform);
		// The emitter starts with emit off, so the flames stay dark until fire turns them on.
		flames.AddComponent<ParticleEmitter>().emit = false;
		fire.emitterStoppers = new List<WaitAndStopEmit> { flames.AddComponent<WaitAndStopEmit>() };
	}

	/// <summary>An effect prefab (particles only).</summary>
	static GameObject Effect(string name) {
		// A fresh prefab each call, so each effect name yields its own object.
		GameObject go = Host.Prefab(Obj(name));
		go.AddComponent<ParticleSystem>();
		return go;
	}

	/// <summary>
	/// Makes a child of the root named after the weapon. Its identifier wraps the name in
	/// underscores ("Sword" gives "_Sword_") and its selection sound is "Select" + name. Fire1 gets
	/// one attack that uses the given clips in order.
	/// </summary>
	static T Weapon<T>(GameObject root, string name, string button, string node, params string[] clips) where T : WeaponDescription {
		GameObject go = Obj(name, root.transform);
		var wd = go.AddComponent<T>();
		wd.root = go.transform;
		wd.selectionButton = button;
		wd.selectedParentNode = node;
		wd.weaponIdentifier = "_" + name + "_";
		wd.selectionSound = SoundAsset("Select" + name);
		wd.attacks = new[] { new AttackDescription { button = "Fire1", animations = clips } };
		return wd;
	}

	/// <summary>
	/// Every special shares these values: no parent node, mana cost 10 per use, no blocking and a 1
	/// s cooldown. None of the callers overrides them.
	/// </summary>
	static T Special<T>(GameObject root, string name, string button, AmmoStorage storage, string clip) where T : AmmoBasedWeaponDescription {
		var wd = Weapon<T>(root, name, button, "", clip);
		wd.ammoType = AmmoType.Mana;
		wd.ammoStorage = storage;
		wd.costPerAttack = 10;
		wd.canBlock = false;
		wd.cooldown = 1f;
		return wd;
	}

	/// <summary>
	/// The timed values alternate time and function name, and each becomes a "Forward" event
	/// carrying the name. Times must be boxed floats: 1 instead of 1f throws at the cast. An odd
	/// count throws at timed[i + 1].
	/// </summary>
	static AnimationClip Events(Animation anim, string clip, float length, params object[] timed) {
		AnimationClip c = Clip(anim, clip, length, WrapMode.Once);
		for (int i = 0; i < timed.Length; i += 2) ClipEvent(c, (float)timed[i], "Forward", (string)timed[i + 1]);
		return c;
	}

	static WeaponDescription Sword(GameObject root, CharacterEvents events, Animation anim) {
		var wd = Weapon<WeaponDescription>(root, "Sword", "Select1", "RightHand", "Attack1", "Attack2", "Attack3");
		// This cooldown overrides the value Weapon leaves, so the sword's 0.1 s is far shorter
		// than the specials' 1 s.
		wd.cooldown = 0.1f;
		Mesh(Obj("Model", wd.transform));
		GameObject blade = Obj("Blade", wd.transform);
		// The blade is 0.8 ahead of the weapon root. Its kinematic body lets the trigger sphere
		// (radius 0.9) report overlaps without being moved by physics.
		blade.transform.localPosition = new Vector3(0, 0, 0.8f);
		blade.AddComponent<Rigidbody>().isKinematic = true;
		var adder = blade.AddComponent<SphereColliderAdder>();
		adder.isTrigger = true;
		adder.radius = 0.9f;
		var weapon = blade.AddComponent<Weapon>();
		weapon.damage = 10f;
		weapon.damageType = DamageType.melee;
		var attack = blade.AddComponent<CombatAttackCollider>();
		attack.weapon = weapon;
		attack.characterEvents = events;
		blade.AddComponent<CombatBreakableCollider>();
		var finder = Obj("ImpactFinder", blade.transform).AddComponent<SimpleImpactFinder>();
		finder.ownerTransform = root.transform;
		// Impacts are looked for only on the enemy layer, the same mask the blood effect uses
		// below.
		finder.impactLayers = 1 << EnemyLayer;
		attack.impactFinder = finder;
		var trail = blade.AddComponent<WeaponTrailRenderer>();
		trail.on = false;
		// The trail spans from 0.5 behind to 0.5 ahead of the blade centre and starts off.
		trail.pointA = Bone("TrailA", blade.transform, Vector3.back * 0.5f).transform;
		trail.pointB = Bone("TrailB", blade.transform, Vector3.forward * 0.5f).transform;
		trail.material = new Material(Shader.Find("Trail")) { name = "SwordTrail" };
		var blood = blade.AddComponent<ImpactEffectBlood>();
		blood.weaponHitLayer = 1 << EnemyLayer;
		blood.blood = Effect("SwordBlood");
		blood.bloodPos = blade.transform;
		blood.bloodDistance = 30;
		blood.groundLayer = 1 << GroundLayer;
		blood.splats = new List<GameObject> { Effect("BloodSplat") };
		// Each of the three 0.6 s swings is lethal from 0.1 to 0.3 s, opens the combo window at
		// 0.35 s and stops at 0.45 s. The swoosh and shout both fire at 0.08 s.
		for (int i = 1; i <= 3; i++)
			Events(anim, "Attack" + i, 0.6f, 0.05f, "StartAttack", 0.08f, "PlayWeaponSwoosh", 0.08f, "PlayAttackSound", 0.1f, "SetLethal",
				0.2f, "SpawnEffect", 0.3f, "SetUnlethal", 0.35f, "OpenComboWindow", 0.45f, "StopAttack");
		return wd;
	}

	static GameObject ProjectilePrefab<T>(string name, float speed, float drop, float damage) where T : Projectile {
		// Projectiles are built as prefabs, so the weapon spawns copies and this object is only
		// the template.
		GameObject go = Host.Prefab(Obj(name));
		var p = go.AddComponent<T>();
		p.speed = speed;
		p.dropRate = drop;
		p.damage = damage;
		p.damageType = DamageType.ballistic;
		// The linecast checks both enemies and ground, so a shot can be stopped by terrain.
		p.linecastMask = (1 << EnemyLayer) | (1 << GroundLayer);
		// Sound names are derived from the prefab name: "Arrow" gives "ArrowThrow" and "ArrowHit".
		p.throwSounds = new[] { SoundAsset(name + "Throw") };
		p.hitConfirmationSound = SoundAsset(name + "Hit");
		GameObject trail = Obj("Trail", go.transform);
		trail.AddComponent<ParticleSystem>();
		p.effects = new[] { trail.AddComponent<EffectController>() };
		Mesh(go);
		return go;
	}

	static WeaponDescription Bow(GameObject root, Animation anim, AmmoStorage storage, PlayerTargeting targeting) {
		var bow = Weapon<BowDescription>(root, "Bow", "Select2", "LeftHand", "BowShoot");
		bow.ammoType = AmmoType.Arrows;
		bow.ammoStorage = storage;
		bow.canBlock = false;
		bow.cooldown = 0.5f;
		// One shot fires five guided arrows of 5 damage each. The clip prepares an arrow at 0.1 s
		// and releases it at 0.4 s of its 0.8 s.
		bow.numberOfProjectiles = 5;
		bow.targeting = targeting;
		bow.targetingPreset = new TargetingPreset(1, 15, 0.7f);
		bow.projectilePrefab = ProjectilePrefab<GuidedProjectile>("Arrow", 20, 0.3f, 5);
		Mesh(Obj("Model", bow.transform));
		Events(anim, "BowShoot", 0.8f, 0.1f, "PrepareArrow", 0.4f, "ReleaseArrow");
		return bow;
	}

	/// <summary>A glow the specials charge and fade (_TintColor), hidden until used.</summary>
	static GameObject Glow(string name, Transform parent) {
		GameObject go = Obj(name, parent);
		var r = Mesh(go);
		// This sets the colour on sharedMaterial, so any other renderer using the same material
		// gets the tint too.
		r.sharedMaterial.SetColor("_TintColor", new Color(0.6f, 0.8f, 1f, 1f));
		// The renderer is disabled, so the glow stays hidden until the special uses it.
		r.enabled = false;
		return go;
	}

	static WeaponDescription Lightning(GameObject root, Animation anim, AmmoStorage storage, Transform hand) {
		var wd = Special<SpecialAttackDescription>(root, "Lightning", "Select3", storage, "Special1-Lightning");
		var cl = wd.gameObject.AddComponent<CreateLightning>();
		// The two camera settings: the first changes only the field of view (50). The second
		// widens to 60, with its own normal and a distance of 12.
		cl.lightningCamPos = new List<CreateLightning.CamSettings> { new CreateLightning.CamSettings { fieldOfView = 50 },
			new CreateLightning.CamSettings { fieldOfView = 60, cameraNormal = new Vector3(0.5f, 0.5f, 1), cameraDistance = 12 } };
		cl.sword = hand;
		cl.glow = Glow("LightningGlow", root.transform);
		cl.electricity = Obj("Electricity", root.transform).AddComponent<ParticleEmitter>();
		cl.electricity.emit = false;
		cl.groundLayerForFakes = 1 << GroundLayer;
		GameObject rod = Host.Prefab(Obj("LightningRod"));
		var lr = rod.AddComponent<LightningRod>();
		lr.sfxplayer = rod.AddComponent<AudioPlayer>();
		lr.chargePlayer = Obj("Charge", rod.transform).AddComponent<AudioPlayer>();
		lr.lightningSfx = SoundAsset("Lightning", 1f);
		lr.chargeSfx = SoundAsset("LightningCharge", 1f);
		lr.blastSfx = SoundAsset("LightningBlast", 1f);
		Mesh(Obj("Cloud", rod.transform));
		GameObject bolt = Host.Prefab(Obj("Bolt"));
		var arc = bolt.AddComponent<ElectricArc>();
		arc.travelTime = 0.5f;
		arc.particleLoc = Obj("End", bolt.transform).transform;
		// The bolt's end point sits 20 units ahead of the bolt's origin.
		arc.particleLoc.localPosition = Vector3.forward * 20;
		arc.sparks = Effect("Sparks");
		arc.blood = Effect("BoltBlood");
		Mesh(Obj("Arc", bolt.transform));
		lr.bolt = bolt;
		cl.lightning = rod;
		// Over the 3 s clip: camera at 0.02 s, rod created at 0.1 s, bolts at 2.1 s, second camera
		// at 2.2 s and camera released at 2.8 s.
		Events(anim, "Special1-Lightning", 3f, 0.02f, "DoLightningCam", 0.1f, "DoCreateLightning", 2.1f, "DoSpawnBolts", 2.2f, "DoSecondCam",
			2.8f, "EndLightningCam");
		return wd;
	}

	static WeaponDescription Field(GameObject root, Animation anim, AmmoStorage storage, ForceField field, Transform hand) {
		var wd = Special<SpecialAttackDescription>(root, "ForceField", "Select4", storage, "Special2-ForceField");
		GameObject dot = Obj("FieldDamage", wd.transform);
		dot.AddComponent<Rigidbody>().isKinematic = true;
		var adder = dot.AddComponent<SphereColliderAdder>();
		adder.isTrigger = true;
		// The damage sphere has radius 3, centred 1 unit up. Every 1 s it deals 5 environmental
		// damage, so a foe standing inside takes 5 per second.
		adder.radius = 3f;
		adder.center = Vector3.up;
		var weapon = dot.AddComponent<Weapon>();
		weapon.damage = 5f;
		weapon.damageType = DamageType.environmental;
		field.attackCollider = dot.AddComponent<CombatAttackColliderDoT>();
		field.attackCollider.weapon = weapon;
		field.attackCollider.damageInterval = 1f;
		field.swordPos = hand;
		field.lightning = Effect("FieldBolt");
		field.impactEffect = Effect("FieldImpact");
		field.forcefieldCamPos = new List<ForceField.CamSettings> { new ForceField.CamSettings { fieldOfView = 50 },
			new ForceField.CamSettings { fieldOfView = 60, cameraDistance = 10 } };
		GameObject shield = Host.Prefab(Obj("Shield"));
		var sh = shield.AddComponent<Shield>();
		sh.sphere = Obj("Sphere", shield.transform).transform;
		sh.pulse = 0.25f;
		// The shield sphere's renderer pulses between 0.2 and 0.6 with a pulse of 0.25.
		sh.renderers = new List<Shield.MaterialSet> { new Shield.MaterialSet { renderObject = Mesh(sh.sphere.gameObject), minVal = 0.2f, maxVal = 0.6f } };
		GameObject arcGo = Host.Prefab(Obj("ShieldArc"));
		arcGo.AddComponent<ShieldArc>().lifeTime = 0.5f;
		sh.arc = arcGo.transform;
		field.shield = shield;
		// The field is raised at 0.3 s of the 1.5 s clip, between the two camera moves; the camera
		// ends at 1.3 s.
		Events(anim, "Special2-ForceField", 1.5f, 0.02f, "DoForceFieldCam", 0.3f, "DoCreateForceField", 0.6f, "DoSecondForceFieldCam",
			1.3f, "EndForceFieldCam");
		return wd;
	}

	static WeaponDescription Storm(GameObject root, Animation anim, AmmoStorage storage, PlayerTargeting targeting, Combatant owner) {
		var wd = Special<SpecialBowDescription>(root, "ArrowStorm", "Select5", storage, "Special3-ArrowStorm");
		wd.owner = owner;
		wd.targeting = targeting;
		// The third preset value is 0 here but 0.7 for the bow. The storm fires plain, unguided
		// projectiles: speed 25, no drop, 8 damage.
		wd.targetingPreset = new TargetingPreset(1, 15, 0f);
		wd.projectilePrefab = ProjectilePrefab<Projectile>("StormArrow", 25, 0, 8);
		wd.specialPlayer = wd.gameObject.AddComponent<AudioPlayer>();
		wd.specialSound = SoundAsset("ArrowStorm", 1f);
		var pa = wd.gameObject.AddComponent<PowerArrow>();
		pa.glow = Glow("ArrowGlow", root.transform);
		pa.arrowCamPos = new List<PowerArrow.CamSettings> { new PowerArrow.CamSettings { fieldOfView = 55 } };
		// Targets are acquired at 0.1 s and the arrows released at 0.8 s, before the camera ends
		// at 1.6 s.
		Events(anim, "Special3-ArrowStorm", 2f, 0.02f, "DoArrowCam", 0.1f, "AcquireTargets", 0.3f, "DoGlow", 0.8f, "ReleaseArrowSpecial",
			1.6f, "EndArrowCam");
		return wd;
	}

	static WeaponDescription Quake(GameObject root, Animation anim, AmmoStorage storage) {
		var wd = Special<SpecialAttackDescription>(root, "Earthquake", "Select6", storage, "Special4-Quake");
		var sp = wd.gameObject.AddComponent<EarthQuakeSpawner>();
		sp.earthQuakeCamPos = new List<EarthQuakeSpawner.CamSettings> { new EarthQuakeSpawner.CamSettings { fieldOfView = 50 },
			new EarthQuakeSpawner.CamSettings { fieldOfView = 60, cameraDistance = 10 } };
		GameObject go = Host.Prefab(Obj("Quake"));
		var q = go.AddComponent<Quaker>();
		q.sfxplayer1 = go.AddComponent<AudioPlayer>();
		q.sfxplayer2 = Obj("Sfx2", go.transform).AddComponent<AudioPlayer>();
		q.quakeSfx = SoundAsset("Quake", 1f);
		q.lightningSfx = SoundAsset("QuakeThunder", 1f);
		q.minHeightOffset = 0.3f;
		q.maxHeightOffset = 0.8f;
		q.quakeDuration = 1f;
		q.quakeRadius = 8f;
		q.removeTime = 1.5f;
		q.fadeTime = 0.5f;
		q.dust = Effect("QuakeDust");
		q.stoneParticles = Host.Prefab(Obj("QuakeStones"));
		q.stoneParticles.AddComponent<ParticleEmitter>();
		q.rings = new List<Quaker.RingInfo>();
		// Two rings of four segments, placed at angle 90i + 45r around y and radius 3r. Ring 1
		// sits on the diagonals at radius 3 (i = 0 gives about (2.12, 0, 2.12)). Ring 2 sits on
		// the axes at radius 6.
		for (int r = 1; r <= 2; r++) {
			var ring = new Quaker.RingInfo { beginAfter = 0.1f, segments = new List<Segment>() };
			for (int i = 0; i < 4; i++) {
				GameObject s = Obj("Segment" + r + i, go.transform);
				s.transform.localPosition = Quaternion.Euler(0, 90 * i + 45 * r, 0) * Vector3.forward * (3 * r);
				var seg = s.AddComponent<Segment>();
				seg.groundLayer = 1 << GroundLayer;
				Mesh(s);
				// Segments start inactive.
				s.SetActive(false);
				ring.segments.Add(seg);
			}
			q.rings.Add(ring);
		}
		GameObject dmg = Obj("Damager", go.transform);
		dmg.AddComponent<Rigidbody>().isKinematic = true;
		var sphere = dmg.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		// A tiny kinematic trigger (radius 0.1) on the attack layer, so it only meets enemy
		// colliders.
		sphere.radius = 0.1f;
		q.damageCollider = dmg.AddComponent<EarthQuakeDamager>();
		sp.quakeObj = go;
		AttackLayer(dmg);
		// This clip fires three events: two cameras and the quake at 0.8 s.
		Events(anim, "Special4-Quake", 2f, 0.02f, "DoSpecialCam", 0.4f, "DoSecondQuakeCam", 0.8f, "DoQuake");
		return wd;
	}

	/// <summary>
	/// A plain foe of the enemy faction at `at` facing -x: status (health 50), a damage collider (kinematic body,
	/// player hits x2), hit/stun clips, flash, blood, rage meter, fire and a lightning conductor.
	/// </summary>
	public static GameObject TargetFoe(Vector3 at, string name = "TargetFoe") {
		// Runs first, before any object is created.
		Layers();
		GameObject root = Obj(name);
		root.AddComponent<Character>();
		var events = root.AddComponent<CharacterEvents>();
		var status = root.AddComponent<CharacterStatus>();
		status.characterEvents = events;
		// The chained assignment gives health and maxHealth the same 50.
		status.health = status.maxHealth = 50;
		var combatant = root.AddComponent<Combatant>();
		combatant.faction = CombatFaction.enemy;
		root.AddComponent<CharacterInput>();
		var audio = root.AddComponent<AudioPlayer>();
		GameObject model = Obj("Model", root.transform);
		var anim = model.AddComponent<Animation>();
		Clip(anim, "Idle", 1f, WrapMode.Loop);
		HitClips(anim);
		model.AddComponent<AnimationProperties>();
		model.AddComponent<CharacterAnimationSets>();
		Mesh(Obj("Body", model.transform));
		var limbs = root.AddComponent<LimbLookup>();
		// Replaces the list with a single Torso bone 1.2 above the model. RagdollCleanUp later
		// finds bones by that name.
		limbs.limbs = new List<LimbLookup.Limb> { new LimbLookup.Limb { name = "Torso", bone = Bone("Torso", model.transform, Vector3.up * 1.2f).transform } };
		// The conductor 1.8 up is the one RagdollCleanUp finds with GetComponentInChildren.
		Bone("Conductor", model.transform, Vector3.up * 1.8f).AddComponent<LightningConductor>();
		GameObject hitBox = Obj("DamageCollider", root.transform);
		var cap = hitBox.AddComponent<CapsuleCollider>();
		// The trigger capsule (height 2, radius 0.5, centre 1 up) spans from the feet to 2 above
		// them. Its kinematic body lets it report trigger contacts.
		cap.height = 2f;
		cap.radius = 0.5f;
		cap.center = Vector3.up;
		cap.isTrigger = true;
		hitBox.AddComponent<Rigidbody>().isKinematic = true;
		var cdc = hitBox.AddComponent<CombatDamageCollider>();
		cdc.characterEvents = events;
		cdc.modifiers = new DamageModifier[] { hitBox.AddComponent<PlayerAttackMultiplierModifier>() };
		Reactions(root, events, audio, model.transform);
		var rage = root.AddComponent<HitRageConverter>();
		rage.events = events;
		rage.rageMeter = root.AddComponent<RageMeter>();
		root.AddComponent<CharacterUnderSpecialAttack>().combatant = combatant;
		SetLayer(root, EnemyLayer);
		root.transform.position = at;
		// LookRotation(Vector3.left) turns the foe's forward to -x.
		root.transform.rotation = Quaternion.LookRotation(Vector3.left);
		return root;
	}

	/// <summary>
	/// A target foe's CleanUpAfterDeath with the ragdoll prefab `foe name`Ragdoll: its torso bone (body of mass 70) takes the hit's
	/// push and the lightning conductor, which follows the foe's torso till then; its body flashes on a player's kill and is
	/// removed, with the ragdoll, once out of view.
	/// </summary>
	public static CleanUpAfterDeath RagdollCleanUp(GameObject foe) {
		// Needs a foe built by TargetFoe: without a LightningConductor child the next line throws,
		// and the glow materials below come from its CharacterHitFlash.
		var clean = foe.AddComponent<CleanUpAfterDeath>();
		clean.characterEvents = foe.GetComponent<CharacterEvents>();
		clean.lightningConductor = foe.GetComponentInChildren<LightningConductor>();
		clean.lightningConductor.gameObject.AddComponent<FollowBone>().boneName = "Torso";
		// The prefab name follows the foe: "TargetFoe" gives "TargetFoeRagdoll".
		clean.ragdoll = Host.Prefab(Obj(foe.name + "Ragdoll"));
		var inert = clean.ragdoll.AddComponent<InertRagdoll>();
		inert.baseTransform = Bone("Torso", Obj("Model", clean.ragdoll.transform).transform, Vector3.up * 1.2f).transform;
		inert.baseBody = inert.baseTransform.gameObject.AddComponent<Rigidbody>();
		inert.baseBody.mass = 70;
		inert.baseTransform.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.8f, 0.4f);
		// The body hangs 1.2 below the torso bone, which sits 1.2 up, so it ends at the model
		// origin like the foe's own Body.
		GameObject body = Bone("Body", inert.baseTransform, Vector3.down * 1.2f);
		var flash = body.AddComponent<BasicHitFlash>();
		flash.renderer = Mesh(body);
		// The foe's glow-material array itself is assigned, so both flashes hold one array.
		flash.glowMaterials = foe.GetComponent<CharacterHitFlash>().glowMaterials;
		var cleaner = clean.ragdoll.AddComponent<CleanUpAfterDeath>();
		// The ragdoll's own cleaner starts disabled and is handed to the body's
		// CleanUpOnBecameInvisible.
		cleaner.enabled = false;
		body.AddComponent<CleanUpOnBecameInvisible>().cleaner = cleaner;
		SetLayer(clean.ragdoll, RagdollLayer);
		return clean;
	}

	/// <summary>
	/// A target foe that swings a claw every 1.5 s while the player stands alive within 2.2 in front of it (clip "Swing": SetLethal
	/// at 0.5 s, SetUnlethal at 0.7 s, forwarded from its model), hitting what stands within about 1.5 m in front of it (melee, 10).
	/// Its brain is the soldiers': dead, it plays "Death" and swings no more.
	/// </summary>
	public static GameObject Swinger(Vector3 at, string name = "Swinger") {
		GameObject root = TargetFoe(at, name);
		Transform model = root.transform.Find("Model");
		var anim = model.GetComponent<Animation>();
		// The lethal window runs from 0.5 to 0.7 s of the 1.5 s swing. The added
		// PlayerAnimationEvents on the model handles the Forward events.
		AnimationClip swing = Clip(anim, "Swing", 1.5f, WrapMode.Once);
		ClipEvent(swing, 0.5f, "Forward", "SetLethal");
		ClipEvent(swing, 0.7f, "Forward", "SetUnlethal");
		model.gameObject.AddComponent<PlayerAnimationEvents>();
		GameObject claw = Obj("Claw", root.transform);
		// The claw sits 0.8 ahead at height 1 with radius 0.8, so its trigger reaches about 1.6 in
		// front.
		claw.transform.localPosition = new Vector3(0, 1, 0.8f);
		claw.AddComponent<Rigidbody>().isKinematic = true;
		var adder = claw.AddComponent<SphereColliderAdder>();
		adder.isTrigger = true;
		adder.radius = 0.8f;
		var weapon = claw.AddComponent<Weapon>();
		weapon.damageType = DamageType.melee;
		var attack = claw.AddComponent<CombatAttackCollider>();
		attack.weapon = weapon;
		attack.characterEvents = root.GetComponent<CharacterEvents>();
		var finder = claw.AddComponent<SimpleImpactFinder>();
		finder.ownerTransform = root.transform;
		finder.impactLayers = 1 << PlayerLayer;
		attack.impactFinder = finder;
		var th = root.AddComponent<AI_I_Thresholds>();
		th.thresholds = Arr(Th(ThresholdType.MELEE_RANGE, 2.2f));
		var targets = root.AddComponent<AI_I_Targets>();
		root.AddComponent<AI_I_TargetStates>().targets = targets;
		var swings = root.AddComponent<AI_A_AttackMelee>();
		swings.animation = anim;
		swings.attackAnimations = Arr("Swing");
		AI_B_StrikeTarget strike = Strike(root, th, swings, 0f);
		// With zero variation, swings come at a steady pace.
		strike.coolDownVariation = 0f;
		Clip(anim, "Death", 1f, WrapMode.ClampForever);
		var dead = root.AddComponent<AI_B_Dead>();
		dead.characterEvents = attack.characterEvents;
		dead.animations = anim;
		dead.deathAnimations = Arr("Death");
		// Dead is listed before strike.
		root.AddComponent<AI_BehaviourPrioritizer>().behaviours = Arr<AI_Behaviour>(dead, strike);
		// TargetFoe set the layer before the claw existed; this call comes after the claw is
		// added.
		SetLayer(root, EnemyLayer);
		return root;
	}

	static BoxCollider PickupVolume(string name, Vector3 at) {
		GameObject go = Obj(name);
		// The box is raised 0.5 and is 0.8 on each side, so at ground y it spans from y + 0.1 to y
		// + 0.9.
		go.transform.position = at + Vector3.up * 0.5f;
		var box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one * 0.8f;
		box.isTrigger = true;
		Mesh(go);
		return box;
	}

	public static HealthPickup HealthPickupAt(Vector3 at) {
		var p = PickupVolume("HealthPickup", at).gameObject.AddComponent<HealthPickup>();
		// With triggerOnce set, each pickup gives its 25 health, 15 mana or 5 arrows a single
		// time.
		p.triggerOnce = true;
		p.addHealth = 25;
		return p;
	}

	public static ManaPickup ManaPickupAt(Vector3 at) {
		var p = PickupVolume("ManaPickup", at).gameObject.AddComponent<ManaPickup>();
		p.triggerOnce = true;
		p.addMana = 15;
		return p;
	}

	public static AmmoPickup AmmoPickupAt(Vector3 at) {
		var p = PickupVolume("AmmoPickup", at).gameObject.AddComponent<AmmoPickup>();
		p.triggerOnce = true;
		p.giveAmmo = new[] { new AmmoPickup.AmmoAmout { ammoType = AmmoType.Arrows, amount = 5 } };
		return p;
	}
}
