using UnityEngine;

/// <summary>
/// A light switched on only within maxCameraDistance of the main camera, while subscribed to that
/// management.
/// </summary>
public class ManagedLight : MonoBehaviour
{
	public Light managedLight;
	public float maxCameraDistance = 50;

	bool subscribed = true;

	void Update()
	{
		if (subscribed) managedLight.enabled = (transform.position - Camera.main.transform.position).sqrMagnitude < maxCameraDistance * maxCameraDistance;
	}

	public void Unsubscribe()
	{
		subscribed = false;
	}

	public void Hide()
	{
		managedLight.enabled = false;
	}
}
