using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An animation event identifier and the objects it is forwarded to.
/// </summary>
[System.Serializable]
public class DistributionDescription {
	public string identifier;
	public List<GameObject> forwardTo = new List<GameObject>();

	public DistributionDescription(string identifier, GameObject[] forwardTo) {
		this.identifier = identifier;
		this.forwardTo = new List<GameObject>(forwardTo);
	}
}
