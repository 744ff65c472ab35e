using UnityEngine;

/// <summary>
/// The host object of Coroutines.Run.
/// </summary>
public class CoroutineRunner : MonoBehaviour {
}
