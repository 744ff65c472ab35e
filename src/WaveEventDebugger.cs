using UnityEngine;

/// <summary>
/// Marks the "Debugging" object that wave events look up.
/// </summary>
public class WaveEventDebugger : MonoBehaviour {
}
