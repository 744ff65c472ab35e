/*
 * Checks the camera rig, audio, screen effects and world effects by building small scenes with
 * Host.Build, advancing frames with Host.Frame or PlayScript.Frames, and asserting positions,
 * volumes and material values. Rig is the shared setup. It starts the program, resets the host and
 * clears gameStateEvent subscribers. It then builds layers, a GameManager with GameEvents, a
 * CutsceneManager, a Hero target and the camera system, and runs two frames. Its optional callback
 * runs inside that same build, so anything it adds exists before those first frames. The fields
 * control, cam and target are filled in Rig. Several tests also require Host.exceptions to stay at
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CameraTests {
	/// <summary>
	/// Set only by Rig's build callback. The level test skips Rig, so these stay unset there.
	/// </summary>
	CameraControl control;
	Transform cam, target;

	/// <summary>
	/// gameStateEvent is reached statically, so clearing it drops subscriptions an earlier test
	/// left behind. `more` runs after the camera system exists, so it may use target and control.
	/// </summary>
	void Rig(System.Action more = null) {
		Program.Start();
		Host.Reset();
		GameEvents.gameStateEvent.Clear();
		Host.Build(() => {
			Scenes.Layers();
			Scenes.Obj("GameManager", null, "GameManager").AddComponent<GameEvents>();
			Scenes.Obj("CutsceneManager", null, "CutsceneManager").AddComponent<CutsceneManager>();
			target = Scenes.Obj("Hero").transform;
			control = Scenes.CameraSystem(target).GetComponent<CameraControl>();
			cam = control.mainCamera.transform;
			if (more != null) more();
		});
		Host.Frames(2);
	}

	/// <summary>
	/// Names the object, places it and returns the added component so callers can set its fields.
	/// It is mostly called inside Rig callbacks, but also after Rig for objects that need no start
	/// frames.
	/// </summary>
	static T Make<T>(string name, Vector3 at) where T : Component {
		GameObject go = Scenes.Obj(name);
		go.transform.position = at;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Tests pass Vector3.right, so a camera cut to this spot is later checked against +x as its
	/// forward.
	/// </summary>
	static FrozenCam Frozen(Vector3 at, Vector3 fwd) {
		var f = Make<FrozenCam>("Frozen", at);
		f.transform.rotation = Quaternion.LookRotation(fwd);
		return f;
	}

	/// <summary>
	/// NonPublic alone matches nothing. Callers OR in Instance or Static to choose which members to
	/// look up.
	/// </summary>
	const System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.NonPublic;

	/// <summary>
	/// Compares by distance, not exact equality. On failure the message shows both vectors.
	/// </summary>
	static void Near(Vector3 a, Vector3 b, float tol = 0.01f) { Assert.True((a - b).magnitude <= tol, a + " != " + b); }

	[Fact]
	public void FollowCameraEasesBehindTheTargetLooksAheadAndSnapsOnRespawn() {
		Rig();
		Assert.Equal(45f, control.mainCamera.fieldOfView);
		// 240 frames of 0.05 each move the target 12 units along +x while the eased follow catches
		// up.
		for (int i = 0; i < 240; i++) { target.position += Vector3.right * 0.05f; Host.Frame(); }
		// Every expectation below is measured from a point 1.5 above the target's pivot.
		Vector3 focus = target.position + Vector3.up * 1.5f;
		Assert.InRange(cam.position.x, focus.x - 4f, focus.x - 1f);
		Assert.InRange(cam.position.y, 4f, 5f);
		// Follows the view ray to the z = 0 plane. From the camera, a distance of z / -forward.z
		// along forward reaches it, and lookX is the x there. For example, z 7 with forward.z -0.9
		// gives about 7.8 along the ray. A result 0.5 to 2.5 ahead of focus means the camera looks
		// ahead in the direction of travel.
		float lookX = cam.position.x + cam.forward.x * cam.position.z / -cam.forward.z;
		Assert.InRange(lookX - focus.x, 0.5f, 2.5f);
		GameEvents.OnGameStateEvent(GameEventType.FinishRespawnPlayer);
		Host.Frame();
		// After a respawn the camera must sit at focus + offset - offset.normalized, with no
		// easing. The offset (0,3,8) has length about 8.54, so this is roughly focus + (0, 2.65,
		// 7.06): one unit closer than the raw offset.
		Vector3 offset = new Vector3(0, 3, 8);
		Near(cam.position, focus + offset - offset.normalized);
		// a destroyed camera no longer answers a respawn
		var play = (PlayCam)control.mainScript;
		Object.Destroy(control.gameObject);
		// Object.Destroy takes effect at the end of a frame, so one frame passes before the event
		// is raised.
		Host.Frame();
		GameEvents.OnGameStateEvent(GameEventType.FinishRespawnPlayer);
		Assert.False((bool)typeof(PlayCam).GetField("wasReset", Flags | System.Reflection.BindingFlags.Instance).GetValue(play));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void FollowCameraInTheLevelTracksTheSpawnedPlayersSpeed() {
		// Loads the real level instead of calling Rig, so the spawned player comes from the level
		// itself.
		Program.Start();
		Application.LoadLevel(Scenes.Level);
		Host.Frame();
		var play = (PlayCam)((CameraControl)Object.FindObjectOfType(typeof(CameraControl))).mainScript;
		Assert.Equal(GameObject.FindWithTag("PlayerCharacter").transform, play.target);
		// track is private. Reflection confirms the velocity tracker follows the same spawned
		// player as the camera.
		var track = (VelocityTracker)typeof(PlayCam).GetField("track", Flags | System.Reflection.BindingFlags.Instance).GetValue(play);
		Assert.Equal(play.target, track.target);
	}

	[Fact]
	public void HardCutCrossFadeAndLayersBlendByTheirWeights() {
		FrozenCam frozen = null;
		CameraFixedSpot spot = null;
		Rig(() => {
			frozen = Frozen(new Vector3(10, 2, 0), Vector3.right);
			spot = Make<CameraFixedSpot>("Spot", new Vector3(0, 10, 0));
			// The 0.001 z keeps the direction from the spot to its target from being exactly
			// vertical. The forward is still expected within 0.01 of straight down.
			spot.targetPosition = new Vector3(0, 0, 0.001f);
		});
		control.HardCut(frozen);
		Host.Frame();
		Near(cam.position, new Vector3(10, 2, 0));
		Near(cam.forward, Vector3.right);
		Assert.Equal(45f, control.mainCamera.fieldOfView);
		// a cross-fade on the same layer with easing: half way in time is half way in place
		control.CrossFade(spot, 1f, 0, EasingType.easeInOut, true);
		PlayScript.Frames(0.5f);
		// With easing, half the time gives half the distance: y from 2 to 10 is 6 at the midpoint.
		// The 5.5 to 6.5 range allows for frame steps.
		Assert.InRange(cam.position.y, 5.5f, 6.5f);
		// The extra 0.55 s goes past the 1 s fade so the blend has fully ended.
		PlayScript.Frames(0.55f);
		Near(cam.position, new Vector3(0, 10, 0));
		Near(cam.forward, Vector3.down, 0.01f);
		// a higher layer fades in by its weight and hands back when faded out
		control.CrossFade(frozen, 1f, 1);
		PlayScript.Frames(0.5f);
		// Layer 1 at about half weight blends the layer-0 spot (x 0) with the frozen cam (x 10),
		// so x lands near 5.
		Assert.InRange(cam.position.x, 3f, 7f);
		PlayScript.Frames(0.55f);
		Near(cam.position, new Vector3(10, 2, 0));
		// A null target fades layer 1 out and hands the view back to the layer-0 spot.
		control.CrossFade(null, 1f, 1);
		PlayScript.Frames(1.05f);
		Near(cam.position, new Vector3(0, 10, 0));
		// the last layer fading out leaves the camera where it is
		control.CrossFade(null, 1f, 0);
		// Every one of the 60 frames is checked, not just the last, so a drift at any point fails.
		for (int i = 0; i < 60; i++) { Host.Frame(); Near(cam.position, new Vector3(0, 10, 0)); }
		// a hard cut during a cross-fade or a fade-out stays when the fade would have ended
		control.HardCut(spot);
		control.CrossFade(frozen, 1f);
		PlayScript.Frames(0.5f);
		// A second hard cut comes half way through the fade. 0.6 s later the fade's end time has
		// passed, and the spot must still hold.
		control.HardCut(spot);
		PlayScript.Frames(0.6f);
		Near(cam.position, new Vector3(0, 10, 0));
		control.CrossFade(frozen, 1f, 1);
		PlayScript.Frames(1.05f);
		control.CrossFade(null, 1f, 1);
		PlayScript.Frames(0.5f);
		// The same check during a layer-1 fade-out: a hard cut on that layer must keep frozen
		// after the fade would have finished.
		control.HardCut(frozen, 1);
		PlayScript.Frames(0.6f);
		Near(cam.position, new Vector3(10, 2, 0));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void PowerArrowCamHandsBackToTheFollowCamera() {
		PowerArrow arrow = null;
		Rig(() => {
			target.tag = "PlayerCharacter";
			arrow = Make<PowerArrow>("Bow", Vector3.zero);
			// A single CamSettings entry whose fieldOfView is 30. The camera must show that value
			// while the arrow cam runs and 45 again after the handback.
			arrow.arrowCamPos = new List<PowerArrow.CamSettings> { new PowerArrow.CamSettings { fieldOfView = 30 } };
		});
		arrow.DoArrowCam();
		PlayScript.Frames(1.05f);
		Near(cam.position, new Vector3(8, 2, 0));
		Assert.Equal(30f, control.mainCamera.fieldOfView);
		arrow.EndArrowCam();
		PlayScript.Frames(0.55f);
		Assert.Equal(45f, control.mainCamera.fieldOfView);
		// The target is moved 20 units after the handback. Ending with x between 15 and 21 shows
		// the follow camera is driving again.
		target.position = new Vector3(20, 0, 0);
		PlayScript.Frames(3f);
		Assert.InRange(cam.position.x, 15f, 21f);
	}

	[Fact]
	public void CutsceneShotsPlayInOrderCanBeSkippedAndAReplayPansAgain() {
		CameraPanSequence seq = null;
		var events = new List<GameEventType>();
		Rig(() => seq = Scenes.PanSequence("Pan", new Vector3(0, 0, 0), 1f,
			new Vector3(0, 5, 10), new Vector3(10, 5, 10), new Vector3(0, 5, -10), new Vector3(-10, 5, -10)));
		var manager = (CutsceneManager)Object.FindObjectOfType(typeof(CutsceneManager));
		GameEvents.gameStateEvent.Subscribe(e => events.Add(e));
		// The returned coroutine is not awaited here; frames are stepped by hand below.
		Coroutine done = seq.Play();
		Host.Frame();
		Assert.True(manager.inCutscene);
		// The 0.1 tolerance allows for the first frame's movement from the first shot's position.
		Near(cam.position, new Vector3(0, 5, 10), 0.1f);
		Assert.InRange(control.mainCamera.fieldOfView, 59f, 60f);
		PlayScript.Frames(0.95f);
		Near(cam.position, new Vector3(10, 5, 10), 0.3f);
		Assert.InRange(control.mainCamera.fieldOfView, 40f, 41f);
		// skip the second shot as it starts: the pan stops where it is and the last shot goes home
		PlayScript.Frames(0.6f);
		// Space is held for one frame to skip, then released.
		Input.Host_SetKey(KeyCode.Space, true);
		Host.Frame();
		Input.Host_SetKey(KeyCode.Space, false);
		Vector3 held = cam.position;
		PlayScript.Frames(0.2f);
		// After the skip, x must not move back toward where the pan started.
		Assert.True(cam.position.x >= held.x, "skipped shot no longer pans: " + held + " -> " + cam.position);
		PlayScript.Frames(1.5f);
		Assert.False(manager.inCutscene);
		// Exactly one start and one end event, even though a shot was skipped.
		Assert.Equal(new[] { GameEventType.StartCutScene, GameEventType.EndCutScene }, events.ToArray());
		Assert.Equal(45f, control.mainCamera.fieldOfView);
		// a single-shot sequence played twice pans the second time too
		var pan = (CameraPanToTarget)seq.shots[0].cameraScript;
		// Reuses the first shot's pan script as a single hard-cut shot lasting 1 s.
		seq.shots = new List<CameraShot> { new CameraShot { cameraScript = pan, shotDuration = 1, cutType = CameraShot.CutType.hardCut } };
		seq.Play();
		// The first play ends within 1.1 s. The second play must pan from its start, reaching x 3
		// to 7 at half time.
		PlayScript.Frames(1.1f);
		seq.Play();
		PlayScript.Frames(0.5f);
		Assert.InRange(cam.position.x, 3f, 7f);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ShakeReturnsExactlyAndZoomAndOffsetAdd() {
		FrozenCam frozen = null;
		Rig(() => frozen = Frozen(new Vector3(10, 2, 0), Vector3.right));
		control.HardCut(frozen);
		Host.Frame();
		// The shaker is looked up by its type name as a string.
		var shaker = (CameraShaker)control.GetComponent("CameraShaker");
		shaker.Shake(0.5f, 30, 1);
		float most = 0;
		// Records the largest distance from rest over 58 frames. It must lie between 0.05 and 0.5.
		for (int i = 0; i < 58; i++) { Host.Frame(); most = Mathf.Max(most, (cam.position - new Vector3(10, 2, 0)).magnitude); }
		Assert.InRange(most, 0.05f, 0.5f);
		PlayScript.Frames(0.1f);
		// Assert.Equal, not Near: once the shake ends, the camera must be back at exactly its rest
		// position.
		Assert.Equal(new Vector3(10, 2, 0), cam.position);
		control.GetComponent<CamZoom>().SetZoom(5, 0.05f);
		control.GetComponent<CamOffset>().SetOffset(new Vector3(1, 0, 0), 0.05f);
		PlayScript.Frames(1f);
		// Both effects add to the frozen spot. The zoom of 5 along its forward (+x) gives x 15.
		// The offset (1,0,0) is along the camera's right, which is -z for a camera facing +x, so
		// the result is (15,2,-1).
		Near(cam.position, new Vector3(15, 2, -1), 0.02f);
	}

	[Fact]
	public void SoundsPlayAtTheirVolumeBlastFadeMuteAndCrossFadeMusic() {
		AudioPlayer player = null;
		AudioAsset asset = Scenes.SoundAsset("Hit", 0.5f, Channel.Identifier.SFX, 0.8f);
		asset.pitch = 1.2f;
		AudioAsset a = Scenes.SoundAsset("MusicA", 30, Channel.Identifier.MUSIC, 1), b = Scenes.SoundAsset("MusicB", 30, Channel.Identifier.MUSIC, 1);
		TriggeredPlayMusic playA = null, playB = null;
		Rig(() => {
			player = Make<AudioPlayer>("Player", Vector3.zero);
			var block = Make<BoxCollider>("Block", new Vector3(10, 0, 0));
			block.size = new Vector3(10, 4, 1);
			var near = Make<CameraDependentBlockSounds>("BlockSound", new Vector3(12, 0, -6));
			near.mainCollider = block;
			var start = near.gameObject.AddComponent<PlaySoundOnStart>();
			start.audioPlayer = near.gameObject.AddComponent<AudioPlayer>();
			start.sounds = new[] { asset };
			start.playAfterSeconds = 0.5f;
			playA = Make<TriggeredPlayMusic>("StartA", Vector3.zero);
			playB = Make<TriggeredPlayMusic>("StartB", Vector3.zero);
			playA.asset = a;
			playB.asset = b;
			playA.to = 0.8f;
			playB.to = 0.6f;
		});
		var blockSound = GameObject.Find("BlockSound");
		// The sound starts at (12,0,-6) but is expected at (5,2,-6): the block's bounds are x
		// 5..15 and y -2..2, and z is unchanged.
		Assert.Equal(new Vector3(5, 2, -6), blockSound.transform.position);
		Assert.False(blockSound.GetComponent<AudioSource>().isPlaying);
		// Nothing plays until playAfterSeconds (0.5) has passed; then the clip is set.
		PlayScript.Frames(0.5f);
		Assert.Equal(asset.clip, blockSound.GetComponent<AudioSource>().clip);
		player.PlayAsset(asset, 0.5f, 1.5f);
		Assert.Equal(asset.clip, player.source.clip);
		// Volume 0.5 times the asset's 0.8 gives 0.4, and pitch 1.5 times the asset's 1.2 gives
		// 1.8.
		Assert.Equal(0.4f, player.source.volume, 4);
		Assert.Equal(1.8f, player.source.pitch, 4);
		Assert.True(player.isPlaying);
		player.FadeVolume(0.25f, 0.5f);
		PlayScript.Frames(0.6f);
		// Fading to 0.25 times the asset's 0.8 gives 0.2.
		Assert.Equal(0.2f, player.source.volume, 4);
		// A zero modifier keyed by control mutes the SFX channel at once. Removing that key brings
		// back 0.2.
		Channel.GetChannel(Channel.Identifier.SFX).AddVolumeModifier(control, 0f);
		Assert.Equal(0f, player.source.volume);
		Channel.GetChannel(Channel.Identifier.SFX).RemoveVolumeModifier(control);
		Assert.Equal(0.2f, player.source.volume, 4);
		AudioPlayer blast = AudioPlayer.Blast(asset, new Vector3(3, 0, 0));
		Assert.Equal(new Vector3(3, 0, 0), blast.transform.position);
		PlayScript.Frames(0.6f);
		// Uses == rather than Assert.Null, so the engine's destroyed-object equality applies to
		// the blast's player.
		Assert.True(blast == null);
		// the Unity 3.5 audio fix drops far sounds unless they are interface sounds
		HackSettings.applyAudioFix = true;
		Application.Host_unityVersion = "3.5.7f1";
		Assert.Null(AudioPlayer.Blast(asset, new Vector3(30, 0, 0)));
		asset.channelIdentifier = Channel.Identifier.INTERFACE;
		Assert.NotNull(AudioPlayer.Blast(asset, new Vector3(30, 0, 0)));
		// Sets the version back before the music part.
		Application.Host_unityVersion = "4.3.4f1";
		playA.Trigger();
		PlayScript.Frames(1.1f);
		Assert.Equal(0.8f, GameObject.Find("MusicA").GetComponent<AudioSource>().volume, 4);
		playB.Trigger();
		// Triggering B must fade A to 0 and B to its own `to` of 0.6 within 1.1 s.
		PlayScript.Frames(1.1f);
		Assert.Equal(0f, GameObject.Find("MusicA").GetComponent<AudioSource>().volume);
		Assert.Equal(0.6f, GameObject.Find("MusicB").GetComponent<AudioSource>().volume, 4);
		// OnTriggerEnter is called directly, with no collider. Music B must be silent 5.1 s later.
		new GameObject("FadeOut").AddComponent<TriggeredAudioFadeOut>().OnTriggerEnter();
		PlayScript.Frames(5.1f);
		Assert.Equal(0f, GameObject.Find("MusicB").GetComponent<AudioSource>().volume);
		// one caller's channel fade runs to its end while another caller fades
		Channel sfx = Make<Channel>("Channel", Vector3.zero);
		sfx.FadeVolume(control, 0.2f, 1f);
		PlayScript.Frames(0.5f);
		sfx.FadeVolume(player, 1f, 0.2f);
		PlayScript.Frames(0.6f);
		// control asks for 0.2 over 1 s; half way through, player asks for 1 over 0.2 s. After 1.1
		// s the value must be 0.2.
		Assert.Equal(0.2f, sfx.GetVolume(), 4);
	}

	[Fact]
	public void CurveFollowsItsPointsWhenCenteredAndScaled() {
		Rig();
		var curve = Make<CurveObject>("Curve", new Vector3(0, 0, 10));
		curve.points.Add(new CurveControlPoint(Vector3.zero, Vector3.forward));
		curve.points.Add(new CurveControlPoint(new Vector3(0, 0, 10), Vector3.forward));
		// The points are local to the curve, so evaluating at 0 gives the first point, (0,0,0),
		// although the object sits at z 10.
		Near(curve.curve.Evaluate(0), Vector3.zero);
		curve.Center();
		// After Center, the start evaluates to (0,0,5), the midpoint of the two points at z 0 and
		// z 10.
		Near(curve.curve.Evaluate(0), new Vector3(0, 0, 5));
		curve.transform.localScale = new Vector3(2, 2, 2);
		curve.Scale();
		// A local scale of 2 passed to Scale doubles that start to (0,0,10).
		Near(curve.curve.Evaluate(0), new Vector3(0, 0, 10));
	}

	[Fact]
	public void ScreenFadesWhilePausedAndEffectsSetTheirMaterials() {
		Light sun = null;
		Rig(() => {
			sun = Make<Light>("Sun", Vector3.zero);
			sun.type = LightType.Directional;
			sun.gameObject.AddComponent<AmbientAdjustment>().ambientVal = Color.red;
			var wall = Make<MeshRenderer>("Wall", Vector3.zero);
			wall.sharedMaterial = new Material(Shader.Find("Wall"));
			wall.gameObject.AddComponent<SetShaderLighting>().myLight = sun;
		});
		Assert.Equal(Color.red, RenderSettings.ambientLight);
		Assert.Equal(5600, Shader.globalMaximumLOD);
		// The wall's material must hold the directional light's forward as _WorldLight.
		Assert.Equal((Vector4)sun.transform.forward, GameObject.Find("Wall").renderer.sharedMaterial.GetVector("_WorldLight"));
		// The fades must still advance while timeScale is 0.
		Time.timeScale = 0;
		Fader.Clear();
		Fader.FadeOut(0.5f);
		PlayScript.Frames(0.25f);
		Assert.InRange(Fader.color.a, 0.3f, 0.7f);
		PlayScript.Frames(0.3f);
		Assert.Equal(1f, Fader.color.a);
		Fader.FadeIn(0.5f);
		PlayScript.Frames(0.55f);
		Assert.Equal(0f, Fader.color.a);
		var gray = cam.GetComponent<GrayscaleMapEffect>();
		gray.enabled = true;
		gray.FadeStrength(1, 0.5f);
		PlayScript.Frames(0.55f);
		Time.timeScale = 1;
		// Time is set back to 1 for one frame before effectStrength is read.
		Host.Frame();
		Assert.Equal(1f, gray.effectStrength);
		var vignette = cam.GetComponent<MappedVignetting>();
		// material is a non-public instance property on ImageEffectBase. GradientMultiplier's is
		// static, so it is read with a null target.
		var mat = (Material)typeof(ImageEffectBase).GetProperty("material", Flags | System.Reflection.BindingFlags.Instance).GetValue(vignette);
		Assert.Equal(0.6f, mat.GetFloat("_Strength"));
		var gradMat = (Material)typeof(GradientMultiplier).GetProperty("material", Flags | System.Reflection.BindingFlags.Static).GetValue(null);
		var grad = (Texture2D)gradMat.GetTexture("_Gradient");
		Assert.Equal(32, grad.height);
		// The gradient is 32 pixels high, and its top row (y 31) must hold the multiplier's top
		// colour.
		Assert.Equal(cam.GetComponent<GradientMultiplier>().top, grad.GetPixel(0, 31));
	}

	[Fact]
	public void WorldEffectsBleedSitOnTheGroundStopEmittingFaceAndFollowTheCamera() {
		CharacterEvents events = null;
		Decal decal = null, lost = null;
		WaitAndStopEmitRelative stop = null;
		EmitRelativeToVelocity rel = null;
		Cloth far = null, near = null;
		Collider gate = null;
		Transform sky = null, board = null;
		Rig(() => {
			var ground = Make<BoxCollider>("Ground", new Vector3(0, -0.5f, 0));
			ground.size = new Vector3(40, 1, 40);
			// The box is 1 high and centred at y -0.5, so its top is y 0, spanning x and z from
			// -20 to 20.
			ground.gameObject.layer = Scenes.GroundLayer;
			events = Make<CharacterEvents>("Foe", new Vector3(2, 0, 0));
			Scenes.AddBlood(events.gameObject, events);
			decal = Make<Decal>("Decal", new Vector3(3, 3, 1));
			lost = Make<Decal>("Lost", new Vector3(100, 3, 1));
			// The decal at x 3 lies over the ground. The one at x 100 is beyond its 20 edge.
			decal.groundLayer = lost.groundLayer = 1 << Scenes.GroundLayer;
			var emitter = Make<ParticleEmitter>("Embers", Vector3.zero);
			rel = emitter.gameObject.AddComponent<EmitRelativeToVelocity>();
			rel.referenceTransform = emitter.transform;
			rel.slowSpeed = 2;
			rel.fastSpeed = 6;
			stop = emitter.gameObject.AddComponent<WaitAndStopEmitRelative>();
			stop.emitRelative = rel;
			stop.shutDownTime = 1;
			far = Make<Cloth>("Far", new Vector3(100, 0, 0));
			far.gameObject.AddComponent<DisableClothAtDistance>().cloth = far;
			near = Make<Cloth>("Near", Vector3.zero);
			near.gameObject.AddComponent<DisableClothOnTimescale>().cloth = near;
			gate = Make<BoxCollider>("Gate", Vector3.zero);
			gate.gameObject.AddComponent<DisableColliderWhenPlayerDead>()._collider = gate;
			sky = Make<SkyDomeToCamera>("Sky", Vector3.zero).transform;
			board = Make<CameraFacingBillboard>("Board", Vector3.zero).transform;
			var rock = Make<PlaneShadowProjector>("Rock", new Vector3(-3, 2, 0));
			rock.shadowLayers = 1 << Scenes.GroundLayer;
			rock.shadowPlane = Scenes.Obj("Shadow", rock.transform).transform;
			rock.shadowPlane.gameObject.AddComponent<MeshRenderer>();
		});
		// The rock's shadow drops from height 2 to just above the ground top, at y 0.05.
		Near(GameObject.Find("Shadow").transform.position, new Vector3(-3, 0.05f, 0));
		Assert.True(GameObject.Find("Shadow").renderer.enabled);
		events.damageEvent.Invoke(new DamageInfo(DamageType.melee, 1, null));
		Near(GameObject.Find("BloodSpurt(Clone)").transform.position, new Vector3(2, 1.2f, 0));
		// One melee hit on the foe at (2,0,0) must place a spurt 1.2 up and a splat on the ground.
		Near(GameObject.Find("BloodSplat(Clone)").transform.position, new Vector3(2, 0.05f, 0));
		Near(decal.transform.position, new Vector3(3, 0.05f, 1));
		// Off the ground, the lost decal keeps its place.
		Near(lost.transform.position, new Vector3(100, 3, 1));
		PlayScript.Frames(2.05f);
		Assert.Null(GameObject.Find("BloodSpurt(Clone)"));
		// 30 frames of 4/60 each move the emitter at 4 units per second when frames are 1/60 s,
		// between slowSpeed 2 and fastSpeed 6. minEmission must then be 20.
		for (int i = 0; i < 30; i++) { rel.transform.position += Vector3.right * 4f / 60; Host.Frame(); }
		Assert.Equal(20f, rel.particleEmitter.minEmission, 1);
		stop.ShutDown();
		PlayScript.Frames(1.05f);
		// After shutDownTime (1 s), emitting and the relative emitter must both be off; StartUp
		// turns both back on.
		Assert.False(rel.particleEmitter.emit);
		Assert.False(rel.enabled);
		stop.StartUp();
		Assert.True(rel.particleEmitter.emit && rel.enabled);
		// The far cloth, 100 units out, must already be disabled.
		Assert.False(far.enabled);
		// A zero time modifier keyed by control disables the near cloth. Removing the key enables
		// it again.
		TimeManager.AddTimeModifier(control, 0);
		Assert.False(near.enabled);
		TimeManager.RemoveTimeModifier(control);
		Assert.True(near.enabled);
		GameEvents.OnGameStateEvent(GameEventType.PlayerDead);
		Assert.False(gate.enabled);
		// CameraControl is disabled so moving cam by hand is not overwritten in the next frame.
		control.enabled = false;
		Vector3 skyAt = sky.position;
		cam.position += new Vector3(5, 0, 0);
		Host.Frame();
		Near(sky.position, skyAt + new Vector3(5, 0, 0));
		// The sky must move by the same 5 units as the camera, and the billboard's forward must
		// match the camera's right.
		Near(board.forward, cam.right);
	}
}
