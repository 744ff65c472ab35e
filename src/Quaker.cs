/*
 * Plays a ground quake once, on Start. Sounds, a dust burst, rising ring segments, camera shake, a
 * widening stone particle disc, optional debris and a timed removal all start together as
 * coroutines. Rings raise their segments in list order, each after its own beginAfter wait.
 * readyQuaking becomes true after the last ring, so WaitUntilReady callers can yield on it.
 * RemoveQuake waits removeTime, fades the rings with the same per-ring waits, and destroys the
 * object after fadeTime.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Quaker : MonoBehaviour
{
	public AudioPlayer sfxplayer1;
	public AudioPlayer sfxplayer2;
	public AudioAsset quakeSfx;
	public AudioAsset lightningSfx;
	
	public List<RingInfo> rings;
	public float minHeightOffset;
	public float maxHeightOffset;
	
	public float quakeDuration;
	public float quakeRadius;
	
	public float removeTime;
	public float fadeTime;
	
	public GameObject dust;
	public GameObject debris;
	public GameObject stoneParticles;
	
	public EarthQuakeDamager damageCollider; 
	GameObject _cameraSys;
	
	/// <summary>
	/// Set once the last ring has started; never reset.
	/// </summary>
	bool readyQuaking;

	// Immediately play waves and shake
	void Start ()
	{
		DoQuake();
	}
	
	GameObject cameraSys
	{
		get {
			if (_cameraSys == null) _cameraSys = GameObject.FindWithTag("CameraSystem");
			return _cameraSys;
		}
	}

	void DoQuake()
	{		
		sfxplayer1.PlayAsset(quakeSfx);
		sfxplayer2.PlayAsset(lightningSfx);
		Instantiate(dust, transform.position, transform.rotation);
		StartCoroutine(DoRipple());
		StartCoroutine(DoShake());
		if(debris != null) StartCoroutine(DebrisSpawn());
		StartCoroutine(RemoveQuake());
		StartCoroutine(ParticleWave());
	}
	
	
	/// <summary>
	/// Returns the running coroutine so a caller can yield on it until every ring has started.
	/// </summary>
	public Coroutine WaitUntilReady()
	{
		return StartCoroutine("WaitForReady");
	}

	IEnumerator WaitForReady()
	{
		while(!readyQuaking) yield return null;			
	}

	IEnumerator DoRipple()
	{
		foreach(RingInfo ring in rings)
		{
			// beginAfter is a wait after the previous ring, not an offset from the start: rings
			// with 0.1 and 0.2 start at 0.1 and 0.3 seconds.
			yield return new WaitForSeconds(ring.beginAfter);
			foreach(Segment seg in ring.segments) 
			{
				seg.gameObject.active = true;
				// Each segment rises by a random height between minHeightOffset and
				// maxHeightOffset.
				seg.DoMove(Random.Range(minHeightOffset, maxHeightOffset));
			}
		}		
		readyQuaking = true;
		yield return null;
	}
	
	
	IEnumerator ParticleWave()
	{
		var created = Instantiate(stoneParticles, transform.position, transform.rotation) as GameObject;
		// Calculate Progress of Timer
		Timer t = new Timer(quakeDuration);		
		
		while(t)
		{
			var scaleValue = Mathf.Lerp(0, 1, t.progress);
			// Only X and Z grow, from 0 to 1 over quakeDuration, so the particles spread outward
			// while the height stays the same.
			created.transform.localScale = new Vector3(scaleValue, 1, scaleValue);
			yield return null;
		}
		
		
		created.GetComponent<ParticleEmitter>().emit = false;
		
		yield return null;		
	}
	
	/// <summary>
	/// Angle in degrees on the XZ plane: 0 gives (length, 0, 0) and 90 gives (0, 0, length).
	/// </summary>
	Vector3 DrawAngle(float angle, float length)
	{
		float x = Mathf.Cos(angle * Mathf.Deg2Rad)*length;
		float z = Mathf.Sin(angle * Mathf.Deg2Rad)*length;
		
		return new Vector3(x, 0, z);
	}
	
	IEnumerator DebrisSpawn()
	{	
		Timer t = new Timer(quakeDuration);
		
		while(t)
		{				
			var length = quakeRadius*t.progress;
			// The radius grows with progress, so debris lands further out over time, one piece per
			// frame. Both Range bounds are ints, so angles are whole degrees from 0 to 359.
			var pos = DrawAngle(Random.Range(0, 360), length);
			Instantiate(debris, transform.position+pos, transform.rotation);
			yield return null;			
		}
		
		yield return null;
	}
	
	IEnumerator DoShake()
	{
		CameraShaker camShake = cameraSys.GetComponent("CameraShaker") as CameraShaker;
		
		// A light shake now, then a stronger one after half a second.
		camShake.Shake(0.2f, 3, 0.2f);
		
		yield return new WaitForSeconds(0.5f);
		camShake.Shake(0.3f, 10, 1f);
		
		yield return null;
	}
	
	
	IEnumerator RemoveQuake()
	{
		
		yield return new WaitForSeconds(removeTime);
		
		foreach(RingInfo ring in rings)
		{
				
			// Fades use the same per-ring waits as the rise, so the rings vanish in the order they
			// rose.
			yield return new WaitForSeconds(ring.beginAfter);
			
			foreach (Segment seg in ring.segments) {				
				FadeOutObject.DoFade(seg.renderer, fadeTime);				
			}
		}
				
		yield return new WaitForSeconds(fadeTime);
		Destroy(gameObject);
	}
	
	[System.Serializable]
	public class RingInfo
	{
		public List<Segment> segments;
		public float beginAfter;
	}

}
