/*
 * Declares a component with no behaviour of its own.
 */
using UnityEngine;

public class AI_Source_Visible : MonoBehaviour {
}
