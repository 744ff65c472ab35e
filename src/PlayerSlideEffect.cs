/*
 * Starts slide audio and dust when the character is sliding fast enough and stops them when that
 * ends, acting only on the frame the state changes.
 */
using UnityEngine;

public class PlayerSlideEffect : MonoBehaviour
{
	public CharacterMovementRMC movementRMC;
	public AudioPlayer audioPlayer;
	public AudioAsset slideSound;
	public ParticleSystem dust;
	
	public float fadeInTime = 0.3f;
	public float fadeOutTime = 0.3f;

	private bool wasSliding = false;

	VelocityTracker velo;
	
	void Start()
	{
		velo = new VelocityTracker( transform, true );
	}
	
	public void StartSlide()
	{
		// StopSlide only fades volume to 0, so a clip still playing just fades back in instead of
		// restarting.
		if( !audioPlayer.isPlaying )
		{
			audioPlayer.SetVolume( 0f );
			audioPlayer.PlayAsset( slideSound );
		}
		
		audioPlayer.FadeVolume( 1f, fadeInTime );
		dust.Play();
	}

	public void StopSlide()
	{
		audioPlayer.FadeVolume( 0f, fadeOutTime );
		dust.Stop();
	}
	
	void Update()
	{
		// A squared speed above 5 means a speed above about 2.24.
		bool isSliding = movementRMC.sliding && velo.velocity.sqrMagnitude > 5f;
		if( wasSliding != isSliding )
		{
			if( isSliding )
			{
				StartSlide ();
			}
			else
			{
				StopSlide ();
			}
		}
		wasSliding = isSliding;
	}
}
