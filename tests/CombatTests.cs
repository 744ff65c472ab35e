/*
 * Drives combat through PlayScript lines (press, hold, axis, wait) in a small arena and checks
 * health, rage, ammo, clone counts and time scale. Arena builds the ground, a set of manager
 * objects each named and tagged after its type, the camera system and a player spawner at the
 * origin. It then finds the spawned PlayerCharacter, turns it to face +x, caches its components
 * and waits 0.3 s. Foe places a target on the x axis unless z is given. HitPlayer hits the player
 * through its CombatDamageCollider as if struck by the given combatant. Count finds clones by
 * exact name, so spawns and clean-ups are checked by number.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CombatTests {
	/// <summary>
	/// Filled by Arena after the build; each test calls Arena first.
	/// </summary>
	GameObject player;
	CharacterCombatController combat;
	CharacterStatus status;
	AmmoStorage ammo;
	CombatantRegistration registration;

	/// <summary>Ground, managers, camera system and the hero at the origin facing +x; `more` adds foes, pickups, walls.</summary>
	void Arena(System.Action more = null) {
		Program.Start();
		// selectedCharacter is static, so a choice left by an earlier test would otherwise carry
		// over to this spawn.
		CharacterSelection.selectedCharacter = null;
		Host.Build(() => {
			Scenes.Layers();
			GameObject ground = Scenes.Obj("Ground", null, Scenes.TerrainTag);
			ground.transform.position = new Vector3(20, -0.5f, 0);
			// Centred at x 20 with size 100 by 1 by 20, the ground's top is y 0 over x -30..70 and
			// z -10..10.
			ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 20);
			ground.layer = Scenes.GroundLayer;
			Scenes.Obj("GameManager", null, "GameManager").AddComponent<GameEvents>().gameObject.AddComponent<BloodManager>();
			Scenes.Obj("TimeManager").AddComponent<TimeManager>();
			foreach (System.Type t in new[] { typeof(CombatantRegistration), typeof(CutsceneManager), typeof(AnimationSyncGroup) })
				Scenes.Obj(t.Name, null, t.Name).AddComponent(t);
			Scenes.Obj("ActionAxis", null, "ActionAxis").AddComponent<ActionAxis>();
			Scenes.CameraSystem();
			Scenes.PlayerSpawner(Vector3.zero);
			if (more != null) more();
		});
		player = GameObject.FindWithTag("PlayerCharacter");
		// Facing +x, the player has every foe placed at a positive x in front of it.
		player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		combat = player.GetComponent<CharacterCombatController>();
		status = player.GetComponent<CharacterStatus>();
		ammo = player.GetComponent<AmmoStorage>();
		registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
		// Gives the spawned hero 0.3 s of frames before the test starts.
		Play("wait 0.3");
	}

	/// <summary>
	/// Each call runs a fresh PlayScript, and its output is discarded.
	/// </summary>
	static void Play(params string[] lines) { new PlayScript(TextWriter.Null).Run(lines); }
	static GameObject Foe(string name, float x, float z = 0) { return Scenes.TargetFoe(new Vector3(x, 0, z), name); }
	static CharacterStatus Health(string name) { return GameObject.Find(name).GetComponent<CharacterStatus>(); }
	/// <summary>
	/// Scans every object FindObjectsOfType returns, e.g. counting the "Arrow(Clone)" objects of
	/// one volley.
	/// </summary>
	static int Count(string name) {
		int n = 0;
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject))) if (go.name == name) n++;
		return n;
	}
	/// <summary>
	/// The impact point is 1 above the player, with direction Vector3.left, toward -x.
	/// </summary>
	DamageInfo HitPlayer(Combatant from, DamageType type, float damage, float stun = -1) {
		var info = new DamageInfo(type, damage, from) { stunTime = stun };
		info.impactInfo = new CombatImpactInfo(player.transform.position + Vector3.up, Vector3.left);
		return player.GetComponent<CombatDamageCollider>().GetHit(info);
	}

	[Fact]
	public void SwordComboHitsEachSwingOnceAndKills() {
		Arena(() => Foe("Foe", 1.6f));
		var foe = GameObject.Find("Foe");
		int deaths = 0;
		foe.GetComponent<CharacterEvents>().deathEvent.Subscribe(d => deaths++);
		Play("press Fire1", "wait 0.6");
		// Foes start at 50 health: the first swing leaves 30, the second 10, and the third kills.
		Assert.Equal(30, Health("Foe").health);
		Assert.Equal(25, foe.GetComponent<RageMeter>().rage);
		Assert.Equal(1, Count("BloodHit(Clone)"));
		Play("press Fire1", "wait 0.6");
		Assert.Equal(1, combat.linkedAttacks);
		Assert.Equal(10, Health("Foe").health);
		// The count so far is kept, so only exceptions raised during the kill fail the test.
		int exceptions = Host.exceptions;
		Play("press Fire1", "wait 0.75");
		// Hits the player while the third swing is under way. The kill must still fire deathEvent
		// exactly once.
		HitPlayer(foe.GetComponent<Combatant>(), DamageType.melee, 1);
		Play("wait 1.5");
		Assert.Equal(CharacterGameStatus.dead, Health("Foe").gameStatus);
		Assert.Equal(1, deaths);
		Assert.True(player.GetComponentInChildren<WeaponTrailRenderer>().empty);
		Assert.Equal(exceptions, Host.exceptions);
		// The dead foe must be gone from the player's opposing force, and its damage collider must
		// be off.
		Assert.DoesNotContain(foe.GetComponent<Combatant>(), registration.GetOpposingForce(CombatFaction.player));
		Assert.False(foe.transform.Find("DamageCollider").GetComponent<Collider>().enabled);
		Assert.False(combat.isAttacking);
	}

	[Fact]
	public void AKillLeavesAGlowingRagdollPushedAlongTheHitAndRemovedOutOfView() {
		Arena(() => { Scenes.RagdollCleanUp(Foe("Foe", 1.6f)); Foe("Live", 3, 3); });
		Object.DestroyImmediate(Camera.main.gameObject); // the title's camera: the one following the hero is the main one now
		int exceptions = Host.exceptions;
		// Three swings kill the foe, which is then swapped for its ragdoll.
		Play("press Fire1", "wait 0.6", "press Fire1", "wait 0.6", "press Fire1", "wait 0.3");
		Assert.Null(GameObject.Find("Foe"));
		Transform torso = GameObject.Find("FoeRagdoll(Clone)").GetComponent<InertRagdoll>().baseTransform;
		Assert.Equal("HitGlow", torso.Find("Body").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal(exceptions, Host.exceptions);
		Play("wait 1");
		// The torso must be pushed along the hit, to x between 1.9 and 4.
		Assert.InRange(torso.position.x, 1.9f, 4f);
		// Moving the player 40 units away takes the ragdoll out of view. It must be removed within
		// 2 s, while the living foe stays.
		player.transform.position = new Vector3(40, 0, 0);
		Play("wait 2");
		Assert.Null(GameObject.Find("FoeRagdoll(Clone)"));
		Assert.NotNull(GameObject.Find("Live"));
	}

	[Fact]
	public void DamageColliderAppliesModifiersInOrderAndGraceTime() {
		Arena(() => Foe("Foe", 5));
		var cdc = GameObject.Find("Foe").GetComponentInChildren<CombatDamageCollider>();
		var ignore = cdc.gameObject.AddComponent<IgnoreCombatantTypeModifier>();
		ignore.combatantTypesToIgnore.Add(CombatantType.PlayerCharacter);
		// Keeps the collider's first modifier and appends one that ignores player-character
		// attackers.
		cdc.modifiers = new DamageModifier[] { cdc.modifiers[0], ignore };
		var me = player.GetComponent<Combatant>();
		// The ignored hit must leave the foe's health at 50.
		Assert.Equal(DamageResult.Ignored, cdc.GetHit(new DamageInfo(DamageType.melee, 10, me)).damageResult);
		Assert.Equal(50, Health("Foe").health);
		Play("wait 0.3");
		cdc.modifiers = new DamageModifier[] { cdc.modifiers[0] };
		DamageInfo first = cdc.GetHit(new DamageInfo(DamageType.melee, 10, me));
		// With only the first modifier, a 10 hit becomes 20, taking 50 to 30.
		Assert.Equal(20, first.damage);
		// An immediate second hit falls inside the grace time and is ignored.
		Assert.Equal(DamageResult.Ignored, cdc.GetHit(new DamageInfo(DamageType.melee, 10, me)).damageResult);
		Assert.Equal(30, Health("Foe").health);
		// A removed damage collider no longer answers its character's status changes.
		Collider box = cdc.collider;
		Object.Destroy(cdc);
		Host.Frame();
		GameObject.Find("Foe").GetComponent<CharacterEvents>().OnStatusChanged(CharacterGameStatus.dead);
		// The box stays enabled: the removed collider no longer reacts to the dead status.
		Assert.True(box.enabled);
	}

	[Fact]
	public void LethalAgainInTheSameFrameKeepsACollider() {
		Arena();
		var blade = player.GetComponentInChildren<CombatAttackCollider>();
		blade.SetLethal();
		Host.Frame();
		blade.SetUnlethal();
		// Unlethal and lethal again in one frame: the SphereCollider must survive the next frame.
		blade.SetLethal();
		Host.Frame();
		Assert.NotNull(blade.GetComponent<SphereCollider>());
	}

	[Fact]
	public void SelectMovesRootsCooldownBlocksReuseAndHitsInterrupt() {
		Arena(() => Foe("Foe", 30));
		Play("press Select2");
		Transform bow = player.transform.Find("Model/Pelvis/LeftHand/Bow");
		Assert.Equal(bow, combat.currentWeapon.root);
		Assert.True(bow.gameObject.activeSelf);
		Assert.False(combat.sword.root.gameObject.activeSelf);
		Play("press Fire1", "wait 0.3");
		Assert.True(combat.isAttacking);
		Assert.Equal(9, ammo.GetAmmo(AmmoType.Arrows));
		Assert.False(combat.currentWeapon.CanUse(null));
		// One of 10 arrows is used, the volley shows five arrows, and the weapon cannot be used
		// during its cooldown.
		Assert.Equal(5, Count("Arrow(Clone)"));
		// A hit interrupts the shot. Its arrows must be gone within a second, by which time the
		// cooldown has passed.
		HitPlayer(GameObject.Find("Foe").GetComponent<Combatant>(), DamageType.melee, 5);
		Assert.False(combat.isAttacking);
		Play("wait 1");
		Assert.Equal(0, Count("Arrow(Clone)"));
		Assert.True(combat.currentWeapon.CanUse(null));
		Play("press Fire1", "wait 1.5");
		Assert.Equal(5, Count("Arrow(Clone)"));
		Assert.All(Object.FindObjectsOfType(typeof(Projectile)), p => Assert.True(((Projectile)p).enabled));
		Play("press Select1");
		Assert.Equal(combat.sword, combat.currentWeapon);
		// Switching back must put the sword under the right hand again.
		Assert.Equal("RightHand", combat.sword.root.parent.name);
		// Sheathing the sword while its swing's trail fades leaves no mesh behind.
		Play("press Fire1", "wait 1.1", "press Select2", "press Select1", "press Fire1", "wait 2.5");
		Assert.True(player.GetComponentInChildren<WeaponTrailRenderer>().empty);
	}

	[Fact]
	public void BlockingFromTheFrontScalesKnocksBackAndShowsTheBlock() {
		Arena(() => Foe("Front", 2));
		Transform behind = Scenes.Obj("Behind").transform;
		behind.position = new Vector3(-3, 0, 1);
		combat.FaceTarget(behind);
		// Blocking after facing a point behind must turn the player back to +x, toward Front.
		combat.StartBlock();
		Play("hold Block", "wait 0.2");
		Assert.True(combat.isBlocking);
		Assert.True(player.transform.forward.x > 0.99f);
		var front = GameObject.Find("Front").GetComponent<Combatant>();
		DamageInfo info = HitPlayer(front, DamageType.melee, 10);
		Assert.Equal(DamageResult.Blocked, info.damageResult);
		// 10 damage is blocked down to 2, so health goes from 100 to 98.
		Assert.Equal(2, info.damage, 3);
		Play("wait 0.3");
		Assert.Equal(98, status.health);
		// The blocked hit pushes the player toward -x, and sparks show instead of blood.
		Assert.True(player.transform.position.x < -0.3f);
		Assert.Equal(1, Count("BlockSparks(Clone)"));
		Assert.Equal(0, Count("BloodHit(Clone)"));
		front.transform.position = new Vector3(-4, 0, 0);
		// From x -4, behind the player, the same hit is not blocked.
		Assert.Equal(DamageResult.Success, HitPlayer(front, DamageType.melee, 10).damageResult);
	}

	[Fact]
	public void HitsFlashStunBurnAndToss() {
		Arena(() => Foe("Foe", 3));
		var foe = GameObject.Find("Foe").GetComponent<Combatant>();
		var response = player.GetComponent<CharacterHitResponse>();
		var body = player.transform.Find("Model/Body").GetComponent<Renderer>();
		HitPlayer(foe, DamageType.melee, 10);
		Play("wait 0.05");
		Assert.True(response.isHit);
		Assert.Equal("HitGlow", body.sharedMaterial.name);
		Assert.Equal(1, Count("BloodHit(Clone)"));
		Play("wait 1");
		Assert.False(response.isHit);
		// Environmental damage with stunTime 1 stuns the player, disables input and lights Flames.
		// The stun must end within 2.6 s and the flames within 4.6 s.
		HitPlayer(foe, DamageType.environmental, 5, 1f);
		Play("wait 0.1");
		Assert.True(response.isStunned);
		Assert.False(player.GetComponent<CharacterInput>().inputEnabled);
		Assert.True(player.transform.Find("Flames").GetComponent<ParticleEmitter>().emit);
		Play("wait 2.5");
		Assert.False(response.isStunned);
		Assert.True(player.GetComponent<CharacterInput>().inputEnabled);
		Play("wait 2");
		Assert.False(player.transform.Find("Flames").GetComponent<ParticleEmitter>().emit);
		HitPlayer(foe, DamageType.minotaur_headtoss, 1);
		Play("wait 0.3");
		// A head toss pushes the player past x -0.5.
		Assert.True(player.transform.position.x < -0.5f);
	}

	[Fact]
	public void TargetsTheStraightestVisibleFoeAndWeaponsApplyPresets() {
		Arena(() => {
			Foe("Side", 3, 2);
			Foe("Ahead", 4.5f);
			var wall = Scenes.Obj("Wall");
			wall.transform.position = new Vector3(6, 1, 0);
			wall.AddComponent<BoxCollider>().size = new Vector3(0.5f, 3, 6);
			// The wall is 0.5 thick at x 6 and spans z -3..3, on the platform layer.
			wall.layer = Scenes.PlatformLayer;
		});
		var targeting = player.GetComponent<PlayerTargeting>();
		var seen = new List<Combatant>();
		targeting.onTargetChanged.Subscribe(seen.Add);
		Play("wait 0.1");
		Assert.Equal("Ahead", targeting.currentTarget.name);
		// Moved behind the wall to x 7, Ahead is no longer chosen, so targeting falls back to
		// Side.
		GameObject.Find("Ahead").transform.position = new Vector3(7, 0, 0);
		Play("wait 0.1");
		Assert.Equal("Side", targeting.currentTarget.name);
		Play("press Select2");
		// The bow widens the range to 15; the sword's is 5.
		Assert.Equal(15, targeting.maxTargetRange);
		Assert.Equal("Side", targeting.currentTarget.name);
		GameObject.Find("Side").transform.position = new Vector3(20, 0, 0);
		Play("wait 0.1");
		// At x 20, Side is out of the bow's range, so there is no target.
		Assert.Null(targeting.currentTarget);
		Play("press Select1");
		Assert.Equal(5, targeting.maxTargetRange);
		// Only the two changes after subscribing are recorded: Side, then null.
		Assert.Equal(new[] { "Side", null }, seen.ConvertAll(c => c == null ? null : c.name));
	}

	[Fact]
	public void BowFansItsArrowsHitsAndRegenerates() {
		Arena(() => Foe("Far", 40));
		Play("press Select2", "press Fire1");
		Assert.Equal(9, ammo.GetAmmo(AmmoType.Arrows));
		var launched = new Dictionary<Projectile, float>();
		// Records each projectile's yaw the first frame it is enabled, stopping at five arrows or
		// 60 frames.
		for (int i = 0; i < 60 && launched.Count < 5; i++) {
			Host.Frame();
			foreach (Projectile p in Object.FindObjectsOfType(typeof(Projectile)))
				if (p.enabled && !launched.ContainsKey(p)) launched[p] = p.transform.eulerAngles.y;
		}
		var yaws = new List<float>(launched.Values);
		yaws.Sort();
		// Five arrows fan out 10° apart around 90°, the yaw that faces +x.
		Assert.Equal(new[] { 70f, 80f, 90f, 100f, 110f }, yaws.ConvertAll(y => Mathf.Round(y)).ToArray());
		int left = ammo.GetAmmo(AmmoType.Arrows);
		Play("wait 1.1");
		Assert.True(ammo.GetAmmo(AmmoType.Arrows) > left);
		Play("wait 8");
		Assert.Equal(0, Count("Arrow(Clone)"));
		// A further build adds a foe mid-test, within the bow's 15 range.
		Host.Build(() => Foe("Near", 6));
		Play("press Fire1", "wait 1.5");
		Assert.Equal(0, Count("Arrow(Clone)"));
		Assert.True(Health("Near").health < 50);
		// Drawing again before the release keeps one volley in hand.
		var bow = (BowDescription)combat.currentWeapon;
		// Two prepares before a frame must still leave one volley of five arrows, not ten.
		bow.PrepareArrow();
		bow.PrepareArrow();
		Host.Frame();
		Assert.Equal(5, Count("Arrow(Clone)"));
	}

	[Fact]
	public void FireWithoutAMouthBurnsAndVanishesAndAMonitorTracksItself() {
		Arena();
		var fire = Scenes.Obj("Fire").AddComponent<FireProjectile>();
		fire.impactLayers = 1 << Scenes.PlayerLayer;
		fire.transform.position = new Vector3(3, 1, 0);
		// Launched from x 3 toward -x, the fire reaches the player within 0.3 s.
		fire.Launch(new Vector3(-10, 0, 0));
		int exceptions = Host.exceptions;
		Play("wait 0.3");
		Assert.Equal(exceptions, Host.exceptions);
		Assert.Equal(90, status.health);
		// Health drops from 100 to 90, and the projectile removes itself.
		Assert.Equal(0, Count("Fire"));
		// A tracked transform that is gone leaves the monitor on its own object.
		Transform gone = Scenes.Obj("Gone").transform;
		Object.DestroyImmediate(gone.gameObject);
		var monitor = Scenes.Obj("Mover").AddComponent<VelocityMonitor>();
		monitor.trackTransform = gone;
		for (int i = 0; i < 10; i++) {
			Host.Frame();
			monitor.transform.position += Vector3.right * 0.1f;
		}
		// Ten frames of 0.1 each; the 5 to 7 range matches about 6 units per second when frames
		// are 1/60 s.
		Assert.InRange(monitor.velocity.x, 5f, 7f);
	}

	[Fact]
	public void LightningSlowsTimeAndStrikesAfterTheTravel() {
		Arena(() => Foe("Foe", 10));
		Play("press Select3", "press Fire1", "wait 0.3");
		HitPlayer(GameObject.Find("Foe").GetComponent<Combatant>(), DamageType.melee, 10);
		Play("wait 0.2");
		Assert.Equal(0.5f, Time.timeScale);
		var cams = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem").layers;
		// After the cast and a hit, time runs at half speed and camera layer 1 carries weight.
		Assert.Contains(cams, l => l.layerNumber == 1 && l.weight > 0);
		var foe = Health("Foe");
		float cast = 0;
		// Steps up to 600 frames until the foe is hurt, noting when the first ElectricArc appears.
		// The strike must land 0.45 to 0.6 s after it.
		for (int i = 0; i < 600 && foe.health == 50; i++) {
			Host.Frame();
			if (cast == 0 && Object.FindObjectOfType(typeof(ElectricArc)) != null) cast = Time.time;
		}
		Assert.Equal(0, foe.health);
		Assert.InRange(Time.time - cast, 0.45f, 0.6f);
		Play("wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain(cams, l => l.layerNumber == 1 && l.weight > 0);
		Assert.False(Hierarchy.GetComponentWithTag<CutsceneManager>().inCutscene);
		Assert.True(player.GetComponent<CharacterInput>().inputEnabled);
		// Once it is over, time scale, camera layer, cutscene state and input must all be
		// restored, and the rod removed.
		Assert.Equal(0, Count("LightningRod(Clone)"));
	}

	[Fact]
	public void ForceFieldShieldsThePlayerAndBurnsOnlyWhileUp() {
		Arena(() => Foe("Foe", 2));
		var foe = GameObject.Find("Foe");
		// 500 health keeps the foe alive through every burn.
		Health("Foe").health = 500;
		Play("press Select4", "press Fire1", "wait 0.1");
		HitPlayer(foe.GetComponent<Combatant>(), DamageType.melee, 10);
		Play("wait 2.9");
		Assert.Equal(1, Count("Shield(Clone)"));
		Assert.Equal(DamageResult.Ignored, HitPlayer(foe.GetComponent<Combatant>(), DamageType.melee, 10).damageResult);
		// The shield ignores the later hit, so only the 10 taken before it remain.
		Assert.Equal(90, status.health);
		Assert.True(Health("Foe").health < 500);
		// Stepping out and back in between two burns leaves one burn a second.
		int burns = 0;
		foe.GetComponent<CharacterEvents>().damageEvent.Subscribe(d => burns++);
		while (burns == 0) Host.Frame();
		foe.transform.position = new Vector3(10, 0, 0);
		Play("wait 0.4");
		foe.transform.position = new Vector3(2, 0, 0);
		burns = 0;
		Play("wait 2.9");
		// Three burns in 2.9 s, even after stepping out and back in.
		Assert.Equal(3, burns);
		Play("wait 4.7");
		Assert.Equal(0, Count("Shield(Clone)"));
		float after = Health("Foe").health;
		Play("wait 3");
		// Once the shield is gone, the foe's health stays the same.
		Assert.Equal(after, Health("Foe").health);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain(Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem").layers, l => l.layerNumber == 1 && l.weight > 0);
	}

	[Fact]
	public void ArrowStormPadsWithFakesAndQuakeStunsEachFoeOnce() {
		// A at (5,0,1) and B at (7,0,3), both ahead of the player.
		Arena(() => { Foe("A", 5, 1); Foe("B", 7, 3); });
		int a = 0, b = 0;
		GameObject.Find("A").GetComponent<CharacterEvents>().damageEvent.Subscribe(d => a++);
		GameObject.Find("B").GetComponent<CharacterEvents>().damageEvent.Subscribe(d => b++);
		Play("press Select5", "press Fire1", "wait 0.5");
		HitPlayer(GameObject.Find("A").GetComponent<Combatant>(), DamageType.melee, 10);
		Play("wait 0.5");
		// The storm pads its targets with eight fake ones, all removed again within 3 s.
		Assert.Equal(8, Count("FakeTarget"));
		Play("wait 3");
		Assert.Equal(0, Count("FakeTarget"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(a + b > 0);
		a = b = 0;
		Play("press Select6", "press Fire1", "wait 0.3");
		HitPlayer(GameObject.Find("A").GetComponent<Combatant>(), DamageType.melee, 10);
		Play("wait 3.7");
		Assert.Equal(1, a);
		// The quake must hurt each foe exactly once.
		Assert.Equal(1, b);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Hierarchy.GetComponentWithTag<CutsceneManager>().inCutscene);
		Assert.True(player.GetComponent<CharacterInput>().inputEnabled);
	}

	[Fact]
	public void PickupsFillUpToTheMaximumAndVanish() {
		Arena(() => { Scenes.HealthPickupAt(new Vector3(2, 0, 0)); Scenes.ManaPickupAt(new Vector3(3, 0, 0)); Scenes.AmmoPickupAt(new Vector3(4, 0, 0)); });
		status.health = 90;
		ammo.AddAmmo(AmmoType.Mana, -10);
		// Walking right for 1.5 s passes over all three pickups.
		Play("axis Horizontal 1", "wait 1.5", "axis Horizontal 0");
		Assert.Equal(100, status.health);
		Assert.Equal(30, ammo.GetAmmo(AmmoType.Mana));
		// Health fills from 90 to 100 and mana from 20 to 30. Arrows must land between 15 and 17.
		Assert.InRange(ammo.GetAmmo(AmmoType.Arrows), 15, 17);
		Assert.Equal(0, Count("HealthPickup") + Count("ManaPickup") + Count("AmmoPickup"));
	}
}
