/*
 * Picks an emission rate and a start size once, each uniformly between its min and max fields. A
 * coroutine then loops for the life of the component: the particles play for activeTime seconds,
 * stop for waitTime seconds, and repeat.
 */
using UnityEngine;
using System.Collections;

public class BlockDownDustEffect : MonoBehaviour
{
	public ParticleSystem particles;
	
	public float minEmissionRate=5.0f;
	public float maxEmissionRate=10.0f;
	
	public float minStartSize=2.0f;
	public float maxStartSize=5.0f;
	
	public float activeTime=0.5f;
	public float waitTime=1.0f;
	
	void Start ()
	{
		particles.emissionRate = Random.Range(minEmissionRate,maxEmissionRate);
		particles.startSize = Random.Range(minStartSize,maxStartSize);
		
		StartCoroutine("EmitIntermittent");
	}
	
	IEnumerator EmitIntermittent()
	{
		while (true)
		{
			particles.Play();
				
			for (Timer t=new Timer(activeTime);t;)
				yield return null;
				
			particles.Stop();
			
			for (Timer t=new Timer(waitTime);t;)
				yield return null;
		}
	}
}
