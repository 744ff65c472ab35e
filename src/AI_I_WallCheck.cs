using UnityEngine;

/// <summary>
/// Sensor: true while a wall lies within checkDistance straight ahead.
/// </summary>
public class AI_I_WallCheck : AI_Info
{
	public LayerMask wallLayers;
	public float checkDistance = 1.5f;
	public float checkHeight = 1f;

	public bool hitWall { get; private set; }

	void Update()
	{
		hitWall = Physics.Raycast(transform.position + Vector3.up * checkHeight, transform.forward, checkDistance, wallLayers);
	}
}
