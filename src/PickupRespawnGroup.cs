using UnityEngine;

/// <summary>
/// Parent of the pickups spawned while its checkpoint is the current one.
/// </summary>
public class PickupRespawnGroup : MonoBehaviour {
}
