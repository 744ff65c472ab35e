/*
 * On Start, plays one random clip from audioAssets and shakes the camera system's CameraShaker.
 * The shake strength falls linearly to zero at 35 units from the main camera.
 */
using UnityEngine;

// Requires all object with this script attached to have an AudioPlayer script attached as well
[RequireComponent(typeof(AudioPlayer))]
public class FireballImpact : MonoBehaviour
{
	public AudioPlayer		audioPlayer;
	
	public AudioAsset[]	    audioAssets;
	
	void Start () 
	{
		PlayAudio();
		
		ShakeCam();
	}
	
	void PlayAudio()
	{
		AudioAsset audioAsset = Arrays.PickRandom( audioAssets );
		
		audioPlayer.PlayAsset( audioAsset );
	}
	
	void ShakeCam()
	{
        GameObject  cameraSystem    = GameObject.FindWithTag("CameraSystem");
        CameraShaker	shaker      = cameraSystem.GetComponentInChildren<CameraShaker>();
        Camera      camera          = Camera.main;
        
        float       maxDistance     = 35f;
        float       distance        = (transform.position - camera.transform.position).magnitude;
        // For example, 14 units away gives a scale of 0.6 and a first Shake argument of 0.24; at
        // 35 units or more the scale is 0.
        float       scale           = Mathf.Clamp(1-distance/maxDistance, 0, 1 );
        
        shaker.Shake( 0.4f*scale, 4, 0.2f );
	}
}
