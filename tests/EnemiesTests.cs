/*
 * Drives enemies, props and cutscene pieces through simulated frames and checks what the player
 * would see. Most tests call Arena to build a ground strip, one object per manager type, the
 * camera system and a spawned hero, then place enemies and step time with Host.Frame or
 * PlayScript.Frames. Hits go straight to an enemy's CombatDamageCollider as DamageInfo values
 * built by Hit, which takes the hero's Combatant as the source, so Hit works only after Arena has
 * found the hero. Each test records Host.exceptions once setup is done and ends by asserting the
 * count has not grown, so an exception thrown during the test's frames fails it.
 */
using UnityEngine;
using Xunit;

public class EnemiesTests {
	/// <summary>
	/// Found by tag after Arena has stepped frames for the spawner; null before Arena runs.
	/// </summary>
	GameObject player;
	CharacterStatus playerStatus;
	/// <summary>
	/// Host.exceptions as counted once setup is done, so errors raised while the scene is built
	/// don't count against the test's own frames.
	/// </summary>
	int exceptions;

	/// <summary>Ground x -30..120, managers, camera system, hero at `at`, plus `more`.</summary>
	void Arena(Vector3 at, System.Action more = null) {
		// Program.Start runs first, then the static character selection and the game-state event
		// subscribers are cleared, so state left by an earlier test doesn't reach this arena.
		Program.Start();
		CharacterSelection.selectedCharacter = null;
		GameEvents.gameStateEvent.Clear();
		Host.Build(() => {
			Scenes.Layers();
			Scenes.Obj("GameManager", null, "GameManager").AddComponent<GameEvents>();
			// Each manager gets its own object tagged with its type name, which is what lets
			// Hierarchy.GetComponentWithTag<ChimeraControl>() and similar lookups find it later.
			foreach (System.Type t in new[] { typeof(CutsceneManager), typeof(CombatantRegistration), typeof(FireTargetRegistration),
					typeof(AI_MeleeCombatControl), typeof(AnimationSyncGroup), typeof(ChimeraControl) })
				Scenes.Obj(t.Name, null, t.Name).AddComponent(t);
			GameObject g = Scenes.Obj("Ground", null, Scenes.TerrainTag);
			// Centre x 45 and width 150 give the ground its x span of -30..120, and a thickness of
			// 1 centred at y -0.5 puts its top surface at y 0.
			g.transform.position = new Vector3(45, -0.5f, 0);
			g.AddComponent<BoxCollider>().size = new Vector3(150, 1, 40);
			g.layer = Scenes.GroundLayer;
			Scenes.Obj("ActionAxis", null, "ActionAxis").AddComponent<ActionAxis>();
			Scenes.CameraSystem();
			// `more` runs after the spawner inside the same build, so extra props and enemies
			// exist before the first frame is stepped.
			Scenes.PlayerSpawner(at);
			if (more != null) more();
		});
		// The hero is created by the spawner during these frames, so FindWithTag would return null
		// if it ran straight after the build.
		PlayScript.Frames(0.3f);
		player = GameObject.FindWithTag("PlayerCharacter");
		playerStatus = player.GetComponent<CharacterStatus>();
		exceptions = Host.exceptions;
	}

	static GameObject Spawn(GameObject prefab, Vector3 at) {
		// Spawned enemies face -x, toward lower x, which is where the hero stands in each test
		// that uses Spawn; the side-hit test depends on this facing to tell left from right.
		return (GameObject)Object.Instantiate(prefab, at, Quaternion.LookRotation(Vector3.left));
	}

	[Fact]
	public void SoldierSeesChasesAndStrikesThePlayer() {
		Arena(Vector3.zero);
		GameObject s = Spawn(Scenes.MeleeEnemyPrefab(), new Vector3(8, 0, 0));
		var anim = s.GetComponent<AIMovementAnimation>();
		var attack = s.GetComponent<AI_A_AttackMelee>();
		var clips = s.GetComponentInChildren<Animation>();
		// A response chance of 1 makes the hit at frame 30 expected to play a get-hit clip, which
		// the `hurt` weight check depends on.
		s.GetComponent<AI_B_GetHit>().chanceAtHitResponse = 1;
		bool ran = false, attacked = false;
		float hurt = 0, strike = -1;
		// Over 300 frames the loop records whether the soldier ever walked or ran, whether it
		// attacked, the heaviest combined get-hit clip weight, and the strike clip's weight on the
		// first frame the hero is hurt.
		for (int i = 0; i < 300; i++) {
			Host.Frame();
			ran |= anim.currentAnimation == AIMovementAnimation.SpeedType.run || anim.currentAnimation == AIMovementAnimation.SpeedType.walk;
			attacked |= attack.isPlaying;
			// hit while it runs; then its first strike's hit lands with the strike clip at full weight
			if (i == 30) s.GetComponentInChildren<CombatDamageCollider>().GetHit(Hit(1, Vector3.back));
			hurt = Mathf.Max(hurt, clips["gethit1"].weight + clips["gethit2"].weight);
			// strike stays -1 until the hero first loses health and is then fixed, so it holds the
			// attack clip's weight on that one frame only.
			if (strike < 0 && playerStatus.health < playerStatus.maxHealth) strike = clips[attack.currentAnimation].weight;
		}
		Assert.True(ran);
		Assert.True(attacked);
		Assert.True(hurt > 0.99f);
		Assert.True(strike > 0.99f);
		// The soldier starts at x 8 and must stop in striking range of the hero at 0, which the
		// test takes as between 0.5 and 2.5.
		Assert.InRange(s.transform.position.x, 0.5f, 2.5f);
		Assert.True(playerStatus.health < playerStatus.maxHealth);
		Assert.Equal(exceptions, Host.exceptions);
	}

	/// <summary>
	/// Melee damage from the hero with the impact direction as the second CombatImpactInfo value;
	/// stun defaults to -1, and RepulseForce gets 0 when there is no push vector and 0.3 when there
	/// is one.
	/// </summary>
	DamageInfo Hit(float damage, Vector3 impact, float stun = -1, Vector3 push = default(Vector3)) {
		return new DamageInfo(DamageType.melee, damage, player.GetComponent<Combatant>()) { stunTime = stun, impactInfo = new CombatImpactInfo(Vector3.zero, impact),
			repulseForce = new RepulseForce(push == Vector3.zero ? 0 : 0.3f, push) };
	}

	[Fact]
	public void HitPlaysSideClipStunPushesAndDeathTakesOver() {
		Arena(new Vector3(-20, 0, 0));
		GameObject s = Spawn(Scenes.MeleeEnemyPrefab(), new Vector3(8, 0, 0));
		PlayScript.Frames(0.5f);
		var dc = s.GetComponentInChildren<CombatDamageCollider>();
		var getHit = s.GetComponent<AI_B_GetHit>();
		getHit.chanceAtHitResponse = 1;
		var anim = s.GetComponentInChildren<Animation>();
		// facing -x, its right is +z: an impact towards +z comes from the left
		dc.GetHit(Hit(1, Vector3.forward));
		Host.Frame();
		Assert.True(getHit.isActive);
		Assert.True(anim.IsPlaying("gethitleft1") || anim.IsPlaying("gethitleft2"));
		PlayScript.Frames(0.3f);
		Assert.True(anim["gethitleft1"].weight + anim["gethitleft2"].weight > 0.99f);
		PlayScript.Frames(0.3f);
		// 0.6 s after the first hit the get-hit response no longer applies, which the second hit's
		// clip check relies on.
		Assert.False(getHit.IsValid());
		// An impact along -z, as opposed to +z, must play the plain gethit clips instead of the
		// left-side ones.
		dc.GetHit(Hit(1, Vector3.back));
		Host.Frame();
		Assert.True(anim.IsPlaying("gethit1") || anim.IsPlaying("gethit2"));

		var stun = s.GetComponent<AI_A_GetStunned>();
		PlayScript.Frames(0.5f);
		float x = s.transform.position.x;
		// With the response chance at 0 no get-hit reaction competes with the stun on the next
		// hit.
		getHit.chanceAtHitResponse = 0;
		// A 2 s stun and a push of 10 along +x: 1.2 s later the soldier must still be stunned and
		// carried 2.5..3.5 units along +x from where it stood.
		dc.GetHit(Hit(1, Vector3.right, 2, new Vector3(10, 0, 0)));
		PlayScript.Frames(1.2f);
		Assert.True(stun.isPlaying);
		Assert.InRange(s.transform.position.x - x, 2.5f, 3.5f);
		// 1.2 + 1.5 = 2.7 s after the hit is past the 2 s stun, so the stun must have ended.
		PlayScript.Frames(1.5f);
		Assert.False(stun.isPlaying);

		// 100 damage must kill: a second later the dead behaviour is active, the status is dead
		// and one death clip is above 0.9 weight.
		dc.GetHit(Hit(100, Vector3.right));
		PlayScript.Frames(1f);
		var dead = s.GetComponent<AI_B_Dead>();
		Assert.True(dead.isActive);
		Assert.Equal(CharacterGameStatus.dead, s.GetComponent<CharacterStatus>().gameStatus);
		Assert.True(anim["death1"].weight > 0.9f || anim["death2"].weight > 0.9f);
		Assert.Equal(exceptions, Host.exceptions);
	}

	GameObject minotaur;

	/// <summary>
	/// The Minotaur stands at x 5, and the wall is 1 thick and centred at -8.5, so its near face is
	/// at x -8; the wall sits on the ground layer like the floor.
	/// </summary>
	void MinotaurArena(Vector3 playerAt) {
		Arena(playerAt, () => {
			minotaur = Scenes.Minotaur(new Vector3(5, 0, 0));
			GameObject wall = Scenes.Obj("Wall");
			wall.transform.position = new Vector3(-8.5f, 2, 0);
			wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 10);
			wall.layer = Scenes.GroundLayer;
		});
		PlayScript.Frames(0.3f);
	}

	[Fact]
	public void FullRageTauntsThenChargesIntoTheWallAndStuckTakesTenfold() {
		// the hero stands off the line in depth: the taunt turns the Minotaur to him and it charges along that facing
		MinotaurArena(new Vector3(-3, 0, -2));
		var dc = minotaur.GetComponentInChildren<CombatDamageCollider>();
		var status = minotaur.GetComponent<CharacterStatus>();
		var rage = minotaur.GetComponent<AI_A_Rage>();
		var stuck = minotaur.GetComponent<AI_B_GetStuck>();
		// Four light hits 0.25 s apart are what this test uses to bring the Minotaur to full rage,
		// after which it must be taunting.
		for (int i = 0; i < 4; i++) {
			dc.GetHit(Hit(1, Vector3.right));
			PlayScript.Frames(0.25f);
		}
		Assert.True(minotaur.GetComponent<AI_B_Rage>().isActive);
		Assert.True(rage.isTaunting);
		PlayScript.Frames(1f);
		Assert.False(rage.isTaunting);
		Assert.True(rage.rageAttackCollider.isLethal);
		Assert.False(rage.pushCollider.enabled);
		float x = minotaur.transform.position.x;
		// Up to 240 frames for the charge to reach the wall; the loop stops on the first frame the
		// stuck behaviour is active.
		for (int i = 0; i < 240 && !stuck.isActive; i++) Host.Frame();
		Assert.True(stuck.isActive);
		PlayScript.Frames(0.3f);
		Assert.True(minotaur.GetComponentInChildren<Animation>()["Stuck"].weight > 0.99f);
		// From its position when the charge began it must have gone more than 5 units along -x and
		// beyond the hero's depth of -2 in z, and the hero must have been hurt on the way.
		Assert.True(minotaur.transform.position.x < x - 5);
		Assert.True(minotaur.transform.position.z < -2);
		Assert.True(playerStatus.health < playerStatus.maxHealth);
		Assert.False(rage.rageAttackCollider.isLethal);
		float health = status.health;
		dc.GetHit(Hit(2, Vector3.right));
		// The health check runs before any frame, so the stuck Minotaur's heavier damage is
		// applied inside GetHit; one frame later the stuck state is over.
		Assert.Equal(health - 40, status.health);
		Host.Frame();
		Assert.False(stuck.isActive);
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void PlayerOnItsHeadIsTossedOffAndMinotaurDeathRaisesMinotaurDead() {
		// The hero starts out of reach at -30 and is then moved onto the Minotaur's head, 3.05 up
		// and 0.3 toward +x.
		MinotaurArena(new Vector3(-30, 0, 0));
		Vector3 at = minotaur.transform.position;
		player.transform.position = at + new Vector3(0.3f, 3.05f, 0);
		float before = playerStatus.health;
		PlayScript.Frames(0.3f);
		Assert.True(minotaur.GetComponent<AI_B_StrikeTargetOnMyHead>().isActive);
		Assert.True(playerStatus.health < before);
		// 2 s later he must be below y 1 and more than 0.5 to the +x side of where the Minotaur
		// stood.
		PlayScript.Frames(2f);
		// tossed along +x, off the head down to the ground
		Assert.True(player.transform.position.y < 1 && player.transform.position.x > at.x + 0.5f);
		player.transform.position = new Vector3(-30, 0, 0);
		var seen = new System.Collections.Generic.List<GameEventType>();
		// Subscribing after setup records only what the killing hit raises; no frame runs before
		// the check, so MinotaurDead must be raised inside GetHit.
		GameEvents.gameStateEvent.Subscribe(seen.Add);
		minotaur.GetComponentInChildren<CombatDamageCollider>().GetHit(Hit(500, Vector3.right));
		Assert.Contains(GameEventType.MinotaurDead, seen);
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void BurningPegSetsTheTentAlightAndImpactsShakeByDistance() {
		GameObject tent = null;
		Arena(new Vector3(-20, 0, 0), () => tent = Scenes.Tent(new Vector3(5, 0, 0)));
		// The tent's FireTarget is already in the registration's list when the build returns,
		// before any frame.
		Assert.Contains(tent.GetComponent<FireTarget>(), Hierarchy.GetComponentWithTag<FireTargetRegistration>().targets);
		PlayScript.Frames(0.3f);
		// A 10-damage hit on TentPeg0 sets the tent alight: one frame later its crackle plays and
		// a BurningTent exists.
		tent.transform.Find("TentPeg0").GetComponent<CombatDamageCollider>().GetHit(Hit(10, Vector3.right));
		Host.Frame();
		Assert.True(tent.GetComponent<Tent>().fireCracklePlayer.isPlaying);
		var burning = (BurningTent)Object.FindObjectOfType(typeof(BurningTent));
		Assert.NotNull(burning);
		// 3.2 s on, the fire has burned down to smoulder: flames stop emitting, smoke emits and
		// the managed fire light is off.
		PlayScript.Frames(3.2f);
		Assert.False(burning.fireFx.GetComponentInChildren<ParticleEmitter>().emit);
		Assert.True(burning.smoulderFx.GetComponentInChildren<ParticleEmitter>().emit);
		Assert.False(burning.fireLight.managedLight.enabled);

		var shaker = GameObject.FindWithTag("CameraSystem").GetComponentInChildren<CameraShaker>();
		// amplitude is a private instance field, so it is read by reflection after each impact.
		var amp = typeof(CameraShaker).GetField("amplitude", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Transform cam = Camera.main.transform;
		// Each impact is placed d in front of the camera and must set amplitude to 0.4 * clamp01(1
		// - d/35): at 40 that is 0, and at 7 it is 0.4 * 0.8 = 0.32.
		foreach (float d in new[] { 40f, 7f }) {
			Object.Instantiate(Scenes.FireballImpactPrefab(), cam.position + cam.forward * d, Quaternion.identity);
			Host.Frame();
			Assert.Equal(0.4f * Mathf.Clamp01(1 - d / 35), (float)amp.GetValue(shaker), 3);
		}
		Assert.Equal(exceptions, Host.exceptions);
	}

	/// <summary>
	/// An iterator can't take ref or out parameters, so a one-element array carries the done flag
	/// back to the caller.
	/// </summary>
	static System.Collections.IEnumerator WaitReady(AI_A_SpawnSequence seq, bool[] done) {
		yield return seq.WaitUntilReady();
		done[0] = true;
	}

	[Fact]
	public void CyclopsEntranceWalksAttacksAndHandsBackControlOnce() {
		Arena(new Vector3(-5, 0, 0));
		var input = player.GetComponent<CharacterInput>();
		input.DisableInput();
		// The Cyclops is made at the origin and its parent object is cloned at x 10; the sequence
		// under test is the one inside the clone.
		var seq = Spawn(Scenes.Cyclops(Vector3.zero, true).transform.parent.gameObject, new Vector3(10, 0, 0)).GetComponentInChildren<AI_A_SpawnSequence_Cyclops>();
		var done = new bool[1];
		// done stays false until WaitUntilReady completes, and the test checks it both before and
		// after the entrance.
		seq.StartCoroutine(WaitReady(seq, done));
		PlayScript.Frames(2f);
		Assert.True(seq.renderer.enabled);
		float x = seq.graphic.position.x;
		Assert.InRange(x, 9f, 11f);
		seq.StartSequence();
		Host.Frame();
		// One frame after StartSequence the graphic has moved toward -x by at most 0.2.
		Assert.InRange(seq.graphic.position.x, x - 0.2f, x);
		Assert.False(done[0]);
		PlayScript.Frames(3f);
		Assert.True(seq.animation.IsPlaying("Cyclops-Attack"));
		Assert.False(seq.ready);
		Assert.False(input.inputEnabled);
		// 4.2 s after the start the sequence is ready, the waiting coroutine has finished and hero
		// input, disabled at setup, is enabled again.
		PlayScript.Frames(1.2f);
		Assert.True(seq.ready);
		Assert.True(done[0]);
		Assert.True(input.inputEnabled);
		Assert.Equal(3f, seq.combatant.threatLevel);
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void ChimeraEntranceShakesLeapsInSlowMotionThenGetsReady() {
		Arena(new Vector3(-5, 0, 0));
		var input = player.GetComponent<CharacterInput>();
		input.DisableInput();
		var seq = Spawn(Scenes.ChimeraEntrance(Vector3.zero, true).transform.parent.gameObject, new Vector3(10, 0, 0)).GetComponentInChildren<AI_A_SpawnSequence_Chimera>();
		// At 1.9 s the Chimera is still hidden; by 3.6 s it is shown and a fireball impact clone
		// exists.
		PlayScript.Frames(1.9f);
		Assert.False(seq.renderer.enabled);
		PlayScript.Frames(1.7f);
		Assert.True(seq.renderer.enabled);
		Assert.NotNull(GameObject.Find("FireballImpact(Clone)"));
		float minScale = 1;
		// Over the next 120 frames the time scale must dip to 0.2 at its lowest and be back at 1
		// by the end, with hero input enabled and the graphic at its end position.
		for (int i = 0; i < 120; i++) { Host.Frame(); minScale = Mathf.Min(minScale, Time.timeScale); }
		Assert.Equal(0.2f, minScale, 3);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(input.inputEnabled);
		Assert.True((seq.endPosition.position - seq.graphic.position).magnitude < 0.01f);
		PlayScript.Frames(1.1f);
		Assert.True(seq.ready);
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void FlockMembersKeepApartAndTheDeadLeaveTheFlock() {
		Arena(new Vector3(-30, 0, 0));
		// Two soldiers only 0.2 apart must be pushed more than 1.1 apart within 1 s.
		GameObject a = Spawn(Scenes.MeleeEnemyPrefab(), new Vector3(10, 0, 0)), b = Spawn(Scenes.MeleeEnemyPrefab(), new Vector3(10.2f, 0, 0));
		PlayScript.Frames(1f);
		Assert.True((a.transform.position - b.transform.position).magnitude > 1.1f);
		a.GetComponentInChildren<CombatDamageCollider>().GetHit(Hit(100, Vector3.right));
		// The kill marks only the dead one for removal from the flock, and this happens inside
		// GetHit, before any frame.
		Assert.True(a.GetComponent<NavigationEntity>().removeFromFlock);
		Assert.False(b.GetComponent<NavigationEntity>().removeFromFlock);
		Vector3 at = b.transform.position;
		b.transform.position = a.transform.position;
		PlayScript.Frames(0.5f);
		Assert.True((b.transform.position - at).magnitude > 0.5f);
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void TravellerPathsAroundABlockedPolygonUntilUnblocked() {
		BlockNavMeshPolygon blocker = null;
		AI_A_TravelTransform t = null;
		// cells of 4 over x 0..16, z -6..6; the blocked cell x 4..8, z -2..2 sits on the straight line
		Arena(new Vector3(-30, 0, 0), () => {
			Scenes.NavMesh(new Vector3(0, 0, -6), 4, 3, 4);
			blocker = Scenes.NavBlocker(new Vector3(6, 0, 0));
			t = Scenes.Traveller(new Vector3(2, 0, 0));
		});
		// before any path search nothing is known reachable: the second best is where it stands
		NavigationPolygon poly;
		Assert.Equal(t.transform.position, t.GetSecondBest(new Vector3(14, 0, 0), out poly));
		Assert.Null(poly);
		float maxOff = 0;
		// At most 300 frames, stopping once x reaches 13.5; MoveTo is issued again each frame, and
		// the largest |z| shows whether the route went round the blocked cell, whose edge is at
		// |z| 2.
		for (int i = 0; i < 300 && t.transform.position.x < 13.5f; i++) {
			t.MoveTo(new Vector3(14, 0, 0));
			Host.Frame();
			maxOff = Mathf.Max(maxOff, Mathf.Abs(t.transform.position.z));
		}
		Assert.True(t.transform.position.x >= 13.5f);
		Assert.True(maxOff > 2);
		// Once the cell is unblocked and the traveller is put back at x 2, the straight route must
		// stay within 0.5 of z 0.
		blocker.Unblock();
		t.transform.position = new Vector3(2, 0, 0);
		PlayScript.Frames(0.1f);
		maxOff = 0;
		for (int i = 0; i < 300 && t.transform.position.x < 13.5f; i++) {
			t.MoveTo(new Vector3(14, 0, 0));
			Host.Frame();
			maxOff = Mathf.Max(maxOff, Mathf.Abs(t.transform.position.z));
		}
		Assert.True(t.transform.position.x >= 13.5f);
		Assert.True(maxOff < 0.5f);
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void ReadyChimerasTakeTurnsFlyingIntoViewAndBreathingFire() {
		GameObject a = null, b = null;
		Arena(Vector3.zero, () => { a = Scenes.Chimera(new Vector3(-3, 3, -5)); b = Scenes.Chimera(new Vector3(3, 3, -5)); });
		var control = Hierarchy.GetComponentWithTag<ChimeraControl>();
		// Setting min and max both to 7 makes the attacker switch interval a fixed 7.
		control.minAttackerSwitchInterval = control.maxAttackerSwitchInterval = 7;
		// where the level's play camera sits: 3 up and 8 behind the hero's torso, looking at it
		Camera.main.transform.position = new Vector3(0, 4.5f, 8);
		Camera.main.transform.rotation = Quaternion.LookRotation(new Vector3(0, -3, -8));
		var attackers = new System.Collections.Generic.HashSet<Combatant>();
		var shots = new System.Collections.Generic.HashSet<FireProjectile>();
		float top = 0;
		bool emitting = false;
		for (int i = 0; i < 60 * 20; i++) {
			Host.Frame();
			foreach (GameObject c in new[] { a, b }) {
				if (c.GetComponent<AI_A_FireAtPlayer_Hovering>().attacking) {
					attackers.Add(c.GetComponent<Combatant>());
					// The highest viewport y an attacking Chimera reaches must be between 0.5 and
					// 0.95, so it flies into the upper part of the view without leaving it.
					top = Mathf.Max(top, Camera.main.WorldToViewportPoint(c.transform.position).y);
					emitting |= c.GetComponentInChildren<ChimeraFireMouth>().emitters[0].emit;
				}
			}
			// Shots are collected as objects in a set, so each projectile counts once however many
			// frames it lives.
			foreach (FireProjectile p in Object.FindObjectsOfType(typeof(FireProjectile))) shots.Add(p);
		}
		Assert.Equal(2, attackers.Count);
		Assert.InRange(top, 0.5f, 0.95f);
		Assert.True(emitting);
		Assert.InRange(shots.Count, 6, 30);
		var fm = a.GetComponentInChildren<ChimeraFireMouth>();
		Assert.Equal(fm.referenceEmitter2.maxEnergy * 0.7f, fm.referenceEmitter2.minEnergy, 3);
		// Checked on the last frame only: the two mouths must not both be emitting.
		Assert.False(a.GetComponentInChildren<ChimeraFireMouth>().emitters[0].emit && b.GetComponentInChildren<ChimeraFireMouth>().emitters[0].emit);
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void LightningReachesAFoeBeyondTheBoltsLifetimeAndLeavesNoBolt() {
		Arena(Vector3.zero);
		GameObject s = Spawn(Scenes.MeleeEnemyPrefab(), new Vector3(25, 0, 0));
		Host.Frame();
		// true includes inactive children, so the component is found even when its object is
		// disabled.
		var cast = player.GetComponentsInChildren<CreateLightning>(true)[0];
		// A radius of 30 is enough to reach the soldier 25 units away.
		cast.attackRadius = 30;
		cast.DoCreateLightning();
		cast.DoSpawnBolts();
		// 25 away at the bolt's 20 u/s its damage lands after 1.25 s, past the bolts' 1 s
		PlayScript.Frames(2f);
		Assert.True(s.GetComponent<CharacterStatus>().health < 30);
		Assert.Null(Object.FindObjectOfType(typeof(ElectricArc)));
		Assert.Null(Object.FindObjectOfType(typeof(LightningRod)));
		Assert.Equal(exceptions, Host.exceptions);
	}

	/// <summary>
	/// Steps frames until 30 in a row pass outside a cutscene; any cutscene frame resets the run to
	/// 0, and the loop gives up after 900 frames.
	/// </summary>
	static void Calm() {
		var cutscenes = Hierarchy.GetComponentWithTag<CutsceneManager>();
		for (int calm = 0, i = 0; calm < 30 && i < 900; i++) { Host.Frame(); calm = cutscenes.inCutscene ? 0 : calm + 1; }
	}

	[Fact]
	public void MinotaurPhaseFadesTheHudDrawsTheSwordOnceAndCompletesOnMinotaurDeath() {
		// Loads the real level instead of using Arena, so the resets and the exception baseline
		// are done here by hand.
		Program.Start();
		CharacterSelection.selectedCharacter = null;
		MinotaurPhase.Reset();
		Application.LoadLevel(Scenes.Level);
		Host.Frame();
		Calm();
		// The baseline is taken after the opening cutscene, so errors while the level loads are
		// not counted.
		exceptions = Host.exceptions;
		Assert.True(GameObject.Find("Kronos").GetComponentInChildren<Animation>().IsPlaying("Run"));
		var phase = (MinotaurPhase)Object.FindObjectOfType(typeof(MinotaurPhase));
		var hud = Hierarchy.GetComponentWithTag<HUDLayers>("HUD").hudlayers[0];
		var combat = GameObject.FindWithTag("PlayerCharacter").GetComponent<CharacterCombatController>();
		combat.Select(combat.weapons[1]);
		phase.ActivatePhase(phase);
		PlayScript.Frames(0.5f);
		Assert.True(phase.running);
		// 0.5 s into the phase the HUD layer is mid-fade and a cutscene runs; 1 s later the alpha
		// is back at 1 and the sword is the current weapon.
		Assert.InRange(hud.layerAlpha, 0.2f, 0.8f);
		Assert.True(Hierarchy.GetComponentWithTag<CutsceneManager>().inCutscene);
		PlayScript.Frames(1f);
		Assert.Equal(1f, hud.layerAlpha, 3);
		Assert.Same(combat.sword, combat.currentWeapon);
		Calm();
		Assert.False(phase.completed);
		GameObject.Find("Minotaur").GetComponentInChildren<CombatDamageCollider>().GetHit(new DamageInfo(DamageType.melee, 500, combat.GetComponent<Combatant>()));
		Host.Frame();
		Assert.False(phase.running);
		// Either the victory phase is already running or the event log already holds MinotaurDead;
		// the test accepts either.
		Assert.True(((VictoryPhase)Object.FindObjectOfType(typeof(VictoryPhase))).running || GameEventLog.seen.Contains(GameEventType.MinotaurDead));
		Assert.Equal(exceptions, Host.exceptions);
	}

	[Fact]
	public void CutsceneFireballCrossesTheCameraAndSafeDestroyHandsBack() {
		CutsceneFireball cf = null;
		Arena(Vector3.zero, () => cf = Scenes.CutsceneFireball(new Vector3(20, 2, 0)));
		var seen = new System.Collections.Generic.List<GameEventType>();
		GameEvents.gameStateEvent.Subscribe(seen.Add);
		PlayScript.Frames(1f);
		var input = player.GetComponent<CharacterInput>();
		input.DisableInput();
		// Destroying the fireball through SafeDestroy must end its cutscene: within one frame
		// EndCutScene is raised and hero input, disabled just before, is enabled again.
		Hierarchy.SafeDestroy(cf.gameObject);
		Host.Frame();
		Assert.Contains(GameEventType.EndCutScene, seen);
		Assert.True(input.inputEnabled);
		Assert.Equal(exceptions, Host.exceptions);
	}
}
