/*
 * Break spawns brokenPref in its place and asks the PickupManager for pickups. It then plays the
 * optional effect and a random break sound at effectPos. Last, it hides the intact root and turns
 * off the trigger. Reset reverses this and removes the spawned broken model.
 */
using UnityEngine;

public class Destructable : MonoBehaviour, IResettable
{
	public	GameObject	intactObjectRoot;
	public	GameObject	brokenPref;
	public	Transform	effectPos;
	public	GameObject	effect;
	
	public	bool		removeFromFlockOnDestroy	= true;
	
	public	AudioAsset[]	breakSounds;
	
	public	SimpleFlockMember	flockMember;
	
	public	Collider			triggerCollider;
	
	private	GameObject	destroyedModel;
	
	private	PickupManager	pickupManager;
	
	void Start()
	{
		pickupManager = Hierarchy.GetComponentWithTag<PickupManager>();
	}
	
	public	void	Break()
	{
		destroyedModel = (GameObject)Instantiate( brokenPref, transform.position, transform.rotation );
		
		if ( pickupManager != null )
			pickupManager.SpawnPickups(this);
		
		if ( effect != null )
			Instantiate( effect, effectPos.position, effectPos.rotation );
		
		if ( breakSounds != null && breakSounds.Length > 0 ) {
			AudioAsset audioAsset = Arrays.PickRandom(breakSounds);		
			
			AudioPlayer.Blast( audioAsset, effectPos.position );
		}
		
		Disable();
	}
	
	void Disable()
	{
		if ( removeFromFlockOnDestroy && flockMember != null ) {
			// This runs only when removeFromFlockOnDestroy is set, but Reset reactivates the flock
			// member whatever that flag says.
			flockMember.isActive = false;
		}
		
		triggerCollider.enabled = false;
		intactObjectRoot.SetActiveRecursively( false );
	}
	
	public	void		Reset()
	{
		if ( flockMember != null )
			flockMember.isActive = true;
		
		
		triggerCollider.enabled = true;
		intactObjectRoot.SetActiveRecursively( true );
		
		// This is null when Break never ran, so resetting an intact object only re-enables it.
		if ( destroyedModel != null )
			Hierarchy.SafeDestroy( destroyedModel );
	}
}
