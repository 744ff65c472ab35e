using UnityEngine;

/// <summary>
/// Base of the AI's information and sensor components (AI_I_*).
/// </summary>
public abstract class AI_Info : MonoBehaviour
{
}
