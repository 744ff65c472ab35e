/*
 * Stretches a bolt mesh from a moving parent toward a target each frame, and spawns impact
 * particles once travelTime has passed. Adjust keeps position, facing and length scale updated,
 * while Travel grows the scale in over travelTime; both write localScale.
 */
using UnityEngine;
using System.Collections;

public class ElectricArc : MonoBehaviour
{	

	public Transform target;
	float scaleValue;
	
	public Transform particleLoc;
	public GameObject sparks;
	public GameObject blood;
	
	/// <summary>
	/// Mesh length at scale 1: a target 30 units away gives a z scale of 1.5.
	/// </summary>
	float length = 20;
	public float travelTime = 1f;
	public float lifeTime = 1f;
	
	public Transform parent;
	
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
		StartCoroutine(DoLightningArc());
	}
	
		IEnumerator DoLightningArc()
	{
		StartCoroutine(Adjust(target));
		StartCoroutine(Travel());
		
		yield return new WaitForSeconds(travelTime);
		
		// Blood is spawned only when a BloodManager is found with blood turned on; sparks are
		// always spawned.
		BloodManager bm = Hierarchy.GetComponentWithTag<BloodManager>("GameManager");
		if(bm!=null && bm.bloodOn) {
			Instantiate(blood, particleLoc.position, particleLoc.rotation);
		}

		Instantiate(sparks, particleLoc.position, particleLoc.rotation);
		yield return new WaitForSeconds(lifeTime);
	}
	
	IEnumerator Travel()
	{		
		Timer timer = new Timer(travelTime);

		while(timer)
		{
			trans.localScale = Vector3.Lerp(new Vector3(1, 1, 0), scaleValue * Vector3.one, timer.progress);
			yield return null;
		}
	}
	
	IEnumerator Adjust(Transform tg)
	{
		while(true)
		{
			// Stops once target is cleared or destroyed, which leaves the arc in its last pose.
			if(target!=null){
				trans.position = parent.position;
				float distance = Vector3.Distance(trans.position, tg.position);	
				scaleValue = distance/length;			
				trans.localScale = new Vector3(1, 1, scaleValue);
				trans.LookAt(tg.position);
			}
			else {
				Debug.Log("NoTarget");
				yield break;
			}
			yield return null;
		}	
	}

}
