/*
 * Pushes its rigidbody away from a point five units below it and up to five units off sideways,
 * once, when the object starts.
 */
using UnityEngine;
using System.Collections;

public class Debris : MonoBehaviour
{


	void Start ()
        {
            StartCoroutine(Explode());
        }

        IEnumerator Explode()
        {
            GetComponent<Rigidbody>().AddExplosionForce(50000f, new Vector3(transform.position.x - Random.Range(-5f,5f), transform.position.y - 5, transform.position.z - Random.Range(-5f,5f)),7);
            yield return null;
        }

    void Update	()
        {
	
        }
}
