/*
 * Fits the projector to the ground under the parent Checkpoint's respawn point. It copies the
 * projector and ray materials and hides everything by zeroing the light and the material alphas.
 * OnTriggered fades the light, projector and ray up over fadeDuration, then calls Show. Show snaps
 * all of them to their stored full values and starts the dust, and it can also be called alone.
 */
using UnityEngine;
using System.Collections;

public class CheckpointEffect : MonoBehaviour
{
	public	Light				light;
	public	Projector			projector;
	public	Renderer			ray;
	public	ParticleSystem		dustParticles;
	
	public	float				fadeDuration	= 2.0f;
	
	public	LayerMask			surfaceLayers;
	
	private Material			projectorMat;
	private Material			rayMaterial;
	
	private Color				projectorColor;
	private Color				rayColor;
	
	private float				lightIntensity;
	
	private	Checkpoint			_checkpoint;
	private	Checkpoint			checkpoint {
		get {
			if ( _checkpoint == null )
				_checkpoint = Hierarchy.GetComponentInParents<Checkpoint>( transform );
			return _checkpoint;
		}
	}
	
	void Start()
	{
		Vector3 respawnPosition	= checkpoint.respawnPosition.position;
		
		RaycastHit hit;
		
		// Casts down from one unit above the respawn point for up to 5 units; on a miss the
		// projector keeps its own clip planes.
		if ( Physics.Raycast( respawnPosition + Vector3.up, Vector3.down, out hit, 5, surfaceLayers ) ) {
			Vector3 diff			= hit.point - transform.position;
			// These bracket the hit distance by half a unit, so a hit 3 units away gives near 2.5
			// and far 3.5.
			projector.nearClipPlane	= diff.magnitude-0.5f;
			projector.farClipPlane	= diff.magnitude+0.5f;
		}
		
		lightIntensity	= light.intensity;
		light.intensity	= 0;
		
		// Working on copies keeps the alpha edits off the material the projector and ray were
		// given.
		projectorMat	= new Material( projector.material );
		projectorColor	= projectorMat.color;
		Color emptyCol	= projectorColor;
		emptyCol.a		= 0;
		projectorMat.color = emptyCol;
		projector.material = projectorMat;
		projector.enabled = false;
		
		rayMaterial	= new Material( ray.material );
		rayColor	= Imaging.GetColor( rayMaterial );
		emptyCol	= rayColor;
		emptyCol.a	= 0;
		Imaging.SetColor( rayMaterial, emptyCol );
		ray.material = rayMaterial;
		
		dustParticles.Stop();
	}
	
	public void Show()
	{
		dustParticles.Play();
		
		projector.enabled	= true;
		projector.material.color = projectorColor;
		light.intensity     = lightIntensity;
		
		ray.material = rayMaterial;
		Imaging.SetColor( rayMaterial, rayColor );
	}
	
	public void OnTriggered()
	{
		StartCoroutine( "FadeIn" );
	}
	
	IEnumerator FadeIn()
	{	
		Color src = projector.material.color;
		Color dst = projector.material.color;
		dst.a = 1;
		
		light.enabled		= true;
		projector.enabled	= true;
		
		float alpha			= 0;
		Color rayCol		= Imaging.GetColor( ray.material );

		for ( Timer timer = new Timer(fadeDuration); timer; ) {
			alpha = timer.progress;
			
			light.intensity = alpha * lightIntensity;
			projector.material.color = Color.Lerp( src, dst, timer.progress );
			Imaging.SetColor( ray.material, Color.Lerp( rayCol, rayColor, timer.progress ) );
			
			yield return null;
		}
		
		Show();
	}
}
