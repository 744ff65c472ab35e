// The camera system the level holds (main camera, CameraControl, PlayCam, CameraShaker, SpecialMoveCam), its camera
// spots and pans, music and sounds, lighting and world effects (the camera part).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The camera system, tagged "CameraSystem", under a holder tagged "CameraControl". PlayCam follows
	/// `target`, or an empty "CameraTarget" until the PlayerSpawner hands it the player.
	/// </summary>
	public static GameObject CameraSystem(Transform target = null) {
		GameObject holder = Obj("Cameras", null, "CameraControl");
		GameObject sys = Obj("CameraSystem", holder.transform, "CameraSystem");
		GameObject camGo = Obj("Main Camera", sys.transform, "MainCamera");
		camGo.transform.position = new Vector3(0, 4.5f, 8);
		camGo.transform.rotation = Quaternion.LookRotation(Vector3.back);
		Camera cam = camGo.AddComponent<Camera>();
		camGo.AddComponent<AudioListener>();
		var gray = camGo.AddComponent<GrayscaleMapEffect>();
		gray.shader = Shader.Find("Hidden/Grayscale Map");
		gray.rampTexture = new Texture2D(256, 1) { name = "GrayscaleRamp" };
		gray.effectStrength = 0;
		gray.enabled = false;
		var vignette = camGo.AddComponent<MappedVignetting>();
		vignette.shader = Shader.Find("Hidden/Mapped Vignetting");
		vignette.vignettingTexture = new Texture2D(256, 256) { name = "Vignette" };
		vignette.effectStrength = 0.6f;
		var grad = camGo.AddComponent<GradientMultiplier>();
		grad.top = new Color(1, 0.95f, 0.85f);
		grad.bottom = new Color(0.6f, 0.55f, 0.5f);
		var play = sys.AddComponent<PlayCam>();
		play.target = target != null ? target : Obj("CameraTarget").transform;
		var control = sys.AddComponent<CameraControl>();
		control.mainCamera = cam;
		control.mainScript = play;
		control.defaultAdditiveScript = sys.AddComponent<CameraShaker>();
		sys.AddComponent<CamZoom>();
		sys.AddComponent<CamOffset>();
		sys.AddComponent<CamDirector>().playCam = play;
		var special = sys.AddComponent<SpecialMoveCam>();
		special.cameraNormal = new Vector3(0.5f, 0.2f, 1);
		special.targetOffset = Vector3.up * 1.5f;
		special.cameraDistance = 7;
		return sys;
	}

	/// <summary>
	/// A pan sequence on layer 0: shot i pans over `seconds` from points[2i] to points[2i+1], looking at `lookAt`;
	/// the first shot is a hard cut that zooms 60 -> 40, the others cross-cut in 0.5 s; a last 1 s shot cross-cuts
	/// back to the camera system's main script.
	/// </summary>
	public static CameraPanSequence PanSequence(string name, Vector3 lookAt, float seconds, params Vector3[] points) {
		GameObject go = Obj(name);
		var seq = go.AddComponent<CameraPanSequence>();
		seq.shots = new List<CameraShot>();
		for (int i = 0; i + 1 < points.Length; i += 2) {
			var pan = Obj("Shot" + i / 2, go.transform).AddComponent<CameraPanToTarget>();
			pan.origin = PanSpot("Origin", pan.transform, points[i], lookAt);
			pan.destination = PanSpot("Destination", pan.transform, points[i + 1], lookAt);
			pan.zoom = i == 0;
			pan.destFov = 40;
			seq.shots.Add(new CameraShot { cameraScript = pan, shotDuration = seconds, cutDuration = 0.5f,
				cutType = i == 0 ? CameraShot.CutType.hardCut : CameraShot.CutType.crossCut });
		}
		var control = (CameraControl)Object.FindObjectOfType(typeof(CameraControl));
		seq.shots.Add(new CameraShot { cameraScript = control.mainScript, shotDuration = 1, cutDuration = 1 });
		return seq;
	}

	static Transform PanSpot(string name, Transform parent, Vector3 at, Vector3 lookAt) {
		Transform t = Obj(name, parent).transform;
		t.position = at;
		t.rotation = Quaternion.LookRotation(lookAt - at);
		return t;
	}

	public static AudioAsset SoundAsset(string name, float length, Channel.Identifier channel, float volume) {
		AudioAsset a = SoundAsset(name, length);
		a.channelIdentifier = channel;
		a.desiredVolume = volume;
		return a;
	}

	/// <summary>
	/// The camera part's level props: a skippable door pan (x 17), sounds, lighting and world effects near the start,
	/// a far cloth banner (x 75) and the music fade-out before the Minotaur arena (x 90).
	/// </summary>
	public static void CameraProps() {
		var pan = Volume("PanTrigger", new Vector3(17, 1, 0), new Vector3(1, 3, 40)).AddComponent<TriggeredCameraPanSequence>();
		pan.panSequence = PanSequence("Door Pan", new Vector3(20, 1, 0), 1.5f,
			new Vector3(14, 8, 16), new Vector3(17, 5, 12), new Vector3(26, 3, 10), new Vector3(23, 2, 7));
		pan.gameObject.AddComponent<TriggeredEventsTrigger>().eventsToTrigger = new TriggeredEvent[] { pan };
		Volume("MusicFade", new Vector3(90, 1, 0), new Vector3(1, 3, 40)).AddComponent<TriggeredAudioFadeOut>();
		GameObject amb = Obj("Ambience");
		var sounds = amb.AddComponent<PlaySoundOnStart>();
		sounds.audioPlayer = amb.AddComponent<AudioPlayer>();
		sounds.sounds = new[] { SoundAsset("Wind1", 4), SoundAsset("Wind2", 4) };
		sounds.playAfterSeconds = 0.5f;
		GameObject fall = Volume("Waterfall", new Vector3(10, 3, -6), new Vector3(10, 6, 1));
		GameObject fallSound = Obj("WaterfallSound", fall.transform);
		fallSound.transform.position = new Vector3(5, 0, -6);
		fallSound.AddComponent<CameraDependentBlockSounds>().mainCollider = fall.GetComponent<Collider>();
		var loop = fallSound.AddComponent<PlaySoundOnStart>();
		loop.audioPlayer = fallSound.AddComponent<AudioPlayer>();
		loop.sounds = new[] { SoundAsset("WaterfallLoop", 60) };

		Light sun = Obj("Sun").AddComponent<Light>();
		sun.type = LightType.Directional;
		sun.transform.rotation = Quaternion.Euler(50, -30, 0);
		sun.gameObject.AddComponent<AmbientAdjustment>().ambientVal = new Color(0.3f, 0.3f, 0.4f);
		GameObject backdrop = Obj("Backdrop");
		backdrop.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Backdrop")) { name = "Backdrop" };
		backdrop.AddComponent<SetShaderLighting>().myLight = sun;
		Obj("SkyDome").AddComponent<SkyDomeToCamera>();

		int ground = 1 << GroundLayer;
		GameObject decal = Obj("Decal");
		decal.transform.position = new Vector3(6, 3, 1);
		decal.AddComponent<Decal>().groundLayer = ground;
		Obj("Torch").AddComponent<CameraFacingBillboard>().transform.position = new Vector3(10, 2, -2);
		GameObject rock = Obj("FloatingRock");
		rock.transform.position = new Vector3(8, 2, 2);
		var shadow = rock.AddComponent<PlaneShadowProjector>();
		shadow.shadowLayers = ground;
		shadow.shadowPlane = Obj("Shadow", rock.transform).transform;
		shadow.shadowPlane.gameObject.AddComponent<MeshRenderer>();
		Cloth far = ClothAt("BannerFar", new Vector3(75, 2, -3));
		far.gameObject.AddComponent<DisableClothAtDistance>().cloth = far;
		Cloth near = ClothAt("BannerNear", new Vector3(4, 2, -3));
		near.gameObject.AddComponent<DisableClothOnTimescale>().cloth = near;
		GameObject gate = Obj("DeathGate");
		gate.transform.position = new Vector3(-5, 1, 0);
		gate.AddComponent<DisableColliderWhenPlayerDead>()._collider = gate.AddComponent<BoxCollider>();
		GameObject embers = Obj("Embers");
		embers.transform.position = new Vector3(12, 0.5f, -1);
		embers.AddComponent<ParticleEmitter>();
		var rel = embers.AddComponent<EmitRelativeToVelocity>();
		rel.referenceTransform = embers.transform;
		var stop = embers.AddComponent<WaitAndStopEmitRelative>();
		stop.emitRelative = rel;
		stop.autoStop = true;
		stop.shutDownTime = 3;
		GameObject debris = Obj("Debris");
		debris.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse")) { color = Color.white };
		debris.AddComponent<FadeAndDestroy>().lifeTime = 2;
	}

	static Cloth ClothAt(string name, Vector3 at) {
		GameObject go = Obj(name);
		go.transform.position = at;
		return go.AddComponent<Cloth>();
	}

	/// <summary>
	/// Blood on a character: a spurt at its chest and a splat on the ground below when its events report damage.
	/// </summary>
	public static Blood AddBlood(GameObject character, CharacterEvents events) {
		var blood = character.AddComponent<Blood>();
		blood.characterEvents = events;
		blood.bloodPos = Obj("BloodPos", character.transform).transform;
		blood.bloodPos.localPosition = Vector3.up * 1.2f;
		blood.groundLayer = 1 << GroundLayer;
		blood.blood = Host.Prefab(Obj("BloodSpurt"));
		blood.blood.AddComponent<FadeAndDestroy>().lifeTime = 1;
		blood.bloodSplat = Host.Prefab(Obj("BloodSplat"));
		blood.bloodSplat.AddComponent<MeshRenderer>();
		blood.bloodSplat.AddComponent<FadeAndDestroy>().lifeTime = 5;
		return blood;
	}
}
