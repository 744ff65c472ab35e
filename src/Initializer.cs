using UnityEngine;
using System.Collections;

/// <summary>
/// A start-up step that LevelInitialization runs once per scene object.
/// </summary>
public abstract class Initializer : MonoBehaviour
{
	public abstract bool finished { get; }

	public abstract IEnumerator Initialize();
}
