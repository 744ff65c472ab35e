/*
 * Plays an enemy's spawn intro as a coroutine. It waits, shakes the camera twice and spawns the
 * appear effect. It then slides the graphic from the start transform to the end transform while
 * the spawn clip plays and time is slowed for a moment. Once the clip passes its midpoint, it
 * blends to idle, drops camera layer 0, cuts back to the main camera script and re-enables player
 * input. It sets ready and the threat level only one second after that.
 */
using System.Collections;
using UnityEngine;

public class AI_A_SpawnSequence_Chimera : AI_A_SpawnSequence
{
	public Combatant combatant;
	/// <summary>
	/// Will be enabled after a few seconds..
	/// </summary>
	public new Renderer renderer;
	public Transform graphic;

	public Transform startPosition;
	public Transform endPosition;
	public Transform effectPosition;
	public GameObject appearPrefab;
	public new Animation animation;

	CameraControl _camControl;
	GameObject _cameraSys;

	// After spawning, the enemy's threat level gets set to this value.
	public float threatLevelAfterSpawn = 1f;
	public string spawnAnimation = "Ground-Spawn";
	public string idleAnimation = "Ground-Idle";

	/// <summary>
	/// Found by tag on first use and cached; a destroyed object compares equal to null under
	/// Unity's equality, so it would be looked up again.
	/// </summary>
	GameObject cameraSys
	{
		get
		{
			if (_cameraSys == null)
			{
				_cameraSys = GameObject.FindWithTag("CameraSystem");
			}
			return _cameraSys;
		}
	}

	protected override IEnumerator DoSequence()
	{
		_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraSystem");
		yield return new WaitForSeconds(2f);

		var camShake = cameraSys.GetComponent("CameraShaker") as CameraShaker;
		camShake.Shake(0.2f, 30, 1.5f);
		yield return new WaitForSeconds(1.5f);

		camShake.Shake(.5f, 5, 0.5f);

		var effectPos = effectPosition.position;
		var eff = (GameObject)Instantiate(appearPrefab, effectPos, Quaternion.identity);
		eff.transform.forward = base.transform.forward.FlattenY();

		// Rewinding to 0 makes the spawn clip start from its first frame, which the wait loop
		// below relies on when it reads normalizedTime counting up from 0.
		var anis = animation[spawnAnimation];
		anis.normalizedTime = 0f;
		animation.Blend(spawnAnimation);

		graphic.position = startPosition.position;
		graphic.forward = startPosition.forward;
		renderer.enabled = true;

		var timer = new Timer(.75f);
		while (timer)
		{
			graphic.position = Vector3.Lerp(startPosition.position, endPosition.position, timer.progress);
			graphic.forward = Vector3.Lerp(startPosition.forward, endPosition.forward, timer.progress);

			// With a 0.75 s slide this window runs from about 0.525 s to 0.6 s, and the 0.2
			// modifier is requested on every frame inside it; it stays until RemoveTimeModifier
			// after input is back.
			if (timer.progress > 0.7f && timer.progress < 0.8)
			{
				TimeManager.AddTimeModifier(this, 0.2f);
			}

			yield return null;
		}

		// Snaps to the exact end, since the last frame's progress may stop short of 1.
		graphic.position = endPosition.position;
		graphic.forward = endPosition.forward;

		// Polls once per frame until the spawn clip is halfway through, so idle only takes over
		// after the ground-spawn motion has mostly played.
		while (anis.normalizedTime < 0.5f)
		{
			yield return null;
		}
		animation.Blend(spawnAnimation, 0f);
		animation.Blend(idleAnimation);

		_camControl.RemoveLayer(0);
		_camControl.HardCut(_camControl.mainScript, 0);

		var input = Hierarchy.GetComponentWithTag<CharacterInput>("PlayerCharacter");
		input.EnableInput();

		TimeManager.RemoveTimeModifier(this);
		yield return new WaitForSeconds(1f);

		ready = true;
		combatant.threatLevel = threatLevelAfterSpawn;
	}
}
