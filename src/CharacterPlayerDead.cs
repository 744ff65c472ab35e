/*
 * Runs the player's death sequence when deathEvent fires. It announces PlayerDead, plays a hurt
 * sound and a death animation (plus a ragdoll for falls), then fades out and announces
 * CleanupPlayer. The coroutine takes no arguments, so the damage info is kept in a field for it to
 * read.
 */
using System;
using System.Collections;
using UnityEngine;

public class CharacterPlayerDead : CharacterScript
{
	public CharacterEvents characterEvents;
	public string[] deathAnimations;
	public CharacterHurtSounds deathSounds;
	public GameObject ragdoll;
	public CameraPanSequence panSequence;

	private DamageInfo deathDamageInfo;

	private CutsceneManager _cutsceneManager;
	protected CutsceneManager cutsceneManager
	{
		get
		{
			_cutsceneManager = _cutsceneManager ?? Hierarchy.GetComponentWithTag<CutsceneManager>();
			return _cutsceneManager;
		}
	}

	private CameraControl _cameraControl;
	private CameraControl cameraControl
	{
		get
		{
			if( _cameraControl == null )
			{
				_cameraControl = Hierarchy.GetComponentWithTag<CameraControl>( "CameraSystem" );
			}
			return _cameraControl;
		}
	}

	private void Start()
	{
		characterEvents.deathEvent.Subscribe( OnDeath );
	}

	public void OnDeath( DamageInfo damageInfo )
	{
		GameEvents.OnGameStateEvent( GameEventType.PlayerDead );
		deathDamageInfo = damageInfo;

		StartCoroutine( "DoDeathSequence" );
	}

	private IEnumerator DoDeathSequence()
	{
		deathSounds.PlayHurtSound();

		// Falls start MakeRagdoll and wait one frame; other deaths slow time with a modifier keyed
		// by this component.
		if( deathDamageInfo.damageType == DamageType.falling )
		{
			StartCoroutine( "MakeRagdoll" );
			yield return null;
		}
		else
		{	
			TimeManager.AddTimeModifier( this, 0.5f );
		}

		// Crushing always uses the CrouchedDeath clip; any other death picks at random from
		// deathAnimations.
		string death = deathDamageInfo.damageType == DamageType.environmental_crushing ? "CrouchedDeath" : Arrays.PickRandom( deathAnimations );

		AnimationState anis = character.animations[death];
		// Rewinding to 0 lets the loop below wait for a full play of the clip, while Blend fades
		// its weight to 1 over 0.5 seconds.
		anis.normalizedTime = 0.0f;
		character.animations.Blend( death, 1f, 0.5f );
		while( anis.normalizedTime < 1f )
		{
			yield return null;
		}
		
		// This runs on every path, including falls, where no modifier was added.
		TimeManager.RemoveTimeModifier( this );
		
		Timer timer = new Timer( 1f, true );
		while( timer )
		{
			yield return null;
		}
		
		yield return Fader.FadeOut( 1f );

		GameEvents.OnGameStateEvent( GameEventType.CleanupPlayer );
	}

	IEnumerator MakeRagdoll()
	{
		RagdollReturner ragret = new RagdollReturner();
		// Renderers under this object are hidden only once the ragdoll exists; then each ragdoll
		// body is pushed down with force 500.
		yield return Ragdoll.CreateAlignedRagdoll( gameObject, ragdoll, transform.parent, ragret );
		foreach( Renderer rennie in GetComponentsInChildren<Renderer>() )
		{
			rennie.enabled = false;
		}

		Rigidbody[] bodies = ragret.ragdoll.GetComponentsInChildren<Rigidbody>();
		foreach( Rigidbody rb in bodies )
		{
			rb.AddForce( Vector3.down * 500f );
		}
	}

	private IEnumerator StartPanSequence()
	{
		Timer timer = new Timer( 0.1f );
		while( timer )
		{
			yield return null;
		}
		yield return panSequence.Play();
	}
}
