using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Register of the FireTargets that fire-breathing enemies may aim at.
/// </summary>
public class FireTargetRegistration : MonoBehaviour
{
	public List<FireTarget> targets = new List<FireTarget>();

	public void Register(FireTarget target)
	{
		targets.AddUnique(target);
	}

	public void Unregister(FireTarget target)
	{
		targets.Remove(target);
	}
}
