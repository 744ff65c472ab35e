/*
 * Runs one lightning cast above its parent. Start begins the sequence only when targets exist: it
 * scales the rod in over travelTime and shakes the camera, then grows a glow and electricity
 * during a charge of lifeTime. DoSpawnBolts, called from outside, plays a blast, swells and fades
 * the glow, and sends one ElectricArc from the parent to each target conductor. A conductor under
 * a Combatant that has a CombatDamageCollider is hit after a delay of distance over travelSpeed.
 * The rod destroys itself once the bolts and the longest delay are done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightningRod : MonoBehaviour
{
	public AudioPlayer sfxplayer;
	public AudioPlayer chargePlayer;
	public AudioAsset lightningSfx;
	public AudioAsset chargeSfx;
	public AudioAsset blastSfx;
	
	public Combatant caster;
	public LayerMask layer;
	public GameObject bolt;
	public GameObject glow;
	public Transform parent;
	public ParticleEmitter electricity;
	GameObject cameraSys;
			
	/// <summary>
	/// Set by the creator before Start. An empty list keeps the charge sequence from starting,
	/// while DoSpawnBolts still plays its blast and glow effects.
	/// </summary>
	public List<LightningConductor> targetConductors;
	public float travelTime = 1f;
	public float lifeTime = 1f;
	
	public float attackRadius = 20f;
	public float damage = 30f;
	public float travelSpeed = 20f;
	public float boltLifeTime = 1f;
	
	/// <summary>
	/// Height above parent at which Update holds the rod.
	/// </summary>
	float length = 20.1f;
	
	Transform _trans;
	public Transform trans
	{
		get
		{
			if(_trans==null) _trans = transform;
			return _trans;
		}
	}	
	
	void Start()
	{			
		if(targetConductors.Count>0) StartCoroutine(DoLightning());
	}
	
	IEnumerator DoLightning()
	{		
		StartCoroutine(Travel());
		sfxplayer.PlayAsset(lightningSfx);
		chargePlayer.PlayAsset(chargeSfx);
		
		cameraSys = GameObject.FindWithTag("CameraSystem");
		CameraShaker camShake = cameraSys.GetComponent("CameraShaker") as CameraShaker;
		// This shake spans the travel and the charge; a second, stronger shake follows the charge.
		camShake.Shake(0.1f, 50, travelTime+lifeTime);
		
		yield return new WaitForSeconds(travelTime);
		
		StartCoroutine(ChargeEffect());	
		
		yield return new WaitForSeconds(lifeTime);
		
		// Hides the renderers under the rod once the charge ends.
		foreach (MeshRenderer render in GetComponentsInChildren<Renderer>()) 
		{
			render.enabled = false;
		}
				
		camShake.Shake(0.2f, 40, boltLifeTime);
		yield return new WaitForSeconds(boltLifeTime);
	}
	
	IEnumerator ChargeEffect()
	{
		electricity.emit = true;		
		
		Transform glowTrans = glow.transform;
		// The glow grows from zero toward its authored scale over lifeTime, so the authored scale
		// is its full size.
		var origGlowScale = glowTrans.localScale;
		glow.renderer.enabled = true;
		Timer t = new Timer(lifeTime);
		while(t)
		{
			glowTrans.localScale = Vector3.Lerp(Vector3.zero, origGlowScale, t.progress);
		
			yield return null;			
		}	
		
		electricity.emit = false;	
			
		yield return new WaitForSeconds(boltLifeTime*0.5f);		
	}
	
	/// <summary>
	/// Swells the glow from the given scale to four times that scale over half of boltLifeTime,
	/// then snaps it back. DoSpawnBolts passes Vector3.one.
	/// </summary>
	IEnumerator GlowBlast(Vector3 origGlowScale)
	{		
		Transform glowTrans = glow.transform;
		
		Timer t = new Timer(boltLifeTime*0.5f);
		while(t)
		{
			glowTrans.localScale = Vector3.Lerp(origGlowScale, origGlowScale*4, t.progress);
		
			yield return null;			
		}	
		glowTrans.localScale = origGlowScale;
		yield return null;
	}
	
	IEnumerator FadeGlow()
	{
		// Fades only the alpha of _TintColor along an ease-out curve. It then hides the renderer
		// and restores the original color so the next use starts opaque.
		Renderer rennie = glow.renderer;
		var glowOrigColor = rennie.material.GetColor("_TintColor");
		Timer t = new Timer(boltLifeTime);
		while(t)
		{
			rennie.material.SetColor("_TintColor", new Color(glowOrigColor.r, glowOrigColor.g, glowOrigColor.b, Mathf.Lerp(1, 0, EasingFunction.easeOut.Ease(t.progress))));
			
			yield return null;
		}
		rennie.enabled = false;
		rennie.material.SetColor("_TintColor", glowOrigColor);
		yield return null;
	}	
	
	IEnumerator Travel()
	{		
		Timer t = new Timer(travelTime);

		while(t)
		{
			// Grows from nothing to full size over travelTime. The assignment after the loop fixes
			// a last frame that fell short of 1.
			trans.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t.progress);
			yield return null;
		}
		
		trans.localScale = Vector3.one;
	}
	
	public void DoSpawnBolts()
	{		
		StartCoroutine(SpawnBolts());
		StartCoroutine(FadeGlow());
		StartCoroutine(GlowBlast(Vector3.one));
	}
	
	public IEnumerator SpawnBolts()
	{	
		// The blast sound plays even when there are no targets.
		AudioPlayer.Blast(blastSfx, trans.position);
				
		// Return if there are no conductors.
		if(targetConductors.Count==0) yield break;
		
		else if(targetConductors.Count>0) {
			
			// Create damage info object
			var damageInfo = new DamageInfo(DamageType.environmental, damage, caster);
		
			// Damage managment!
			var boltArcs = new List<ElectricArc>();
			// Largest damage delay so far, used to keep the rod alive until the last hit has
			// landed.
			float lastDelay = 0;
			foreach(LightningConductor conductor in targetConductors) 
			{	
				// Visual effect of spark jumping between items
				var boltOb = Instantiate(bolt, parent.position, trans.rotation) as GameObject;
				var arc = boltOb.GetComponent<ElectricArc>();
				boltArcs.Add(arc);
				arc.target = conductor.cachedTransform;
				arc.parent = parent;
				arc.lifeTime = boltLifeTime;
				
				// Get relevant components from conductor
					var victim = Hierarchy.GetComponentInParents<Combatant>(conductor.transform);
					if(victim!=null) {
						var cdc = victim.GetComponentInChildren<CombatDamageCollider>();
						if(cdc!=null) {				
							// Get damage time according to travel speed
							float delay = (cdc.transform.position - caster.cachedTransform.position).magnitude / travelSpeed;
							// With travelSpeed 20, a collider 30 units from the caster is hit
							// after 1.5 seconds. One DamageInfo is shared by every hit.
							lastDelay = Mathf.Max(lastDelay, delay);
							
							// Perform same damage after travel time
							StartCoroutine("DelayedDamage", new DamageDelay(cdc, damageInfo, delay));
						}
					}
				
			}
			
			// Wait for the damage to end
			yield return new WaitForSeconds(boltLifeTime);
		
			// Destroy the bolts
			foreach(ElectricArc bt in boltArcs) {
				Destroy(bt.gameObject);
			}
			
			// Keep the rod until the farthest victim's delayed damage has landed
			if(lastDelay>boltLifeTime) yield return new WaitForSeconds(lastDelay-boltLifeTime);
					
		}
		// Otherwise just wait for the bolts
		else {			
			yield return new WaitForSeconds(boltLifeTime);			
		}
		
		// Destroy the rod
		Destroy(gameObject);
		yield return null;
	}
	
	IEnumerator DelayedDamage(DamageDelay delayedDamage)
	{
		// Counts down the delay on a Timer, then applies the shared DamageInfo to the collider.
		Timer t = new Timer(delayedDamage.delay);		
		while(t) { yield return null; }				
		delayedDamage.damageCollider.GetHit(delayedDamage.damageInfo);
	}
	
	void Update()
	{
		// Runs every frame, so the rod follows its parent at a fixed height.
		trans.position = (parent.position + length * Vector3.up);
	}
	
	struct DamageDelay {
		public CombatDamageCollider damageCollider;
		public DamageInfo damageInfo;
		public float delay;
		
		public DamageDelay(CombatDamageCollider damageCollider, DamageInfo damageInfo, float delay) {
			this.damageCollider = damageCollider;
			this.damageInfo = damageInfo;
			this.delay = delay;
		}
	}
	
}
