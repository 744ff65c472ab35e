/*
 * Walks an enemy into the scene. The graphic is shown at the start transform with the walk clip
 * blended in. Over four seconds its position and facing are lerped by timer progress to the end
 * transform, for example halfway at 2 s. It then plays the attack clip for two seconds, restores
 * the main camera, re-enables player input, applies the post-spawn threat level and sets ready.
 */
using System.Collections;
using UnityEngine;

public class AI_A_SpawnSequence_Cyclops : AI_A_SpawnSequence
{
	public Combatant combatant;
	/// <summary>
	/// Will be enabled after a few seconds..
	/// </summary>
	public new Renderer renderer;
	public Transform graphic;

	public Transform startPosition;
	public Transform endPosition;
	public new Animation animation;

	CameraControl _camControl;
	GameObject _cameraSys;

	// After spawning, the enemy's threat level gets set to this value.
	public float threatLevelAfterSpawn = 1f;
	public string walkAnimation = "Cyclops-Walking";
	public string attackAnimation = "Cyclops-Attack";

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


		graphic.position = startPosition.position;
		graphic.forward = startPosition.forward;
		renderer.enabled = true;
		// A zero-length fade to weight 0 clears any attack weight at once, so only the walk clip
		// plays during the approach.
		animation.Blend(attackAnimation, 0f, 0f);
		animation.Blend(walkAnimation);

		var timer = new Timer(4f);
		while (timer)
		{
			graphic.position = Vector3.Lerp(startPosition.position, endPosition.position, timer.progress);
			graphic.forward = Vector3.Lerp(startPosition.forward, endPosition.forward, timer.progress);

			yield return null;
		}

		// Snaps to the exact end, because the last frame's progress may stop short of 1.
		graphic.position = endPosition.position;
		graphic.forward = endPosition.forward;

		// Rewound so the attack plays from its start during the two-second wait below.
		var anis = animation[attackAnimation];
		anis.normalizedTime = 0f;
		animation.Blend(walkAnimation, 0f);
		animation.Blend(attackAnimation);
		yield return new WaitForSeconds(2f);
		animation.Blend(attackAnimation, 0f);

		_camControl.RemoveLayer(0);
		_camControl.HardCut(_camControl.mainScript, 0);

		var input = Hierarchy.GetComponentWithTag<CharacterInput>("PlayerCharacter");
		input.EnableInput();

		combatant.threatLevel = threatLevelAfterSpawn;

		ready = true;

		Debug.Log("gopt to this part of spawnSequence");
	}
}
