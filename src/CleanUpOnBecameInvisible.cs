/*
 * Has the linked CleanUpAfterDeath destroy its object as soon as this object stops being visible
 * to every camera.
 */
using UnityEngine;

public class CleanUpOnBecameInvisible : MonoBehaviour
{
	public CleanUpAfterDeath cleaner;

	private void OnBecameInvisible()
	{
		cleaner.CleanUp();
	}
}
