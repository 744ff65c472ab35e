using UnityEngine;

public class AI_Action : MonoBehaviour
{
	Transform _rootTransform;

	/// <summary>
	/// Gets the cached transform of the nearest parent holding a LimbLookup.
	/// </summary>
	public Transform rootTransform
	{
		// Cached on first access. This needs a LimbLookup on this object or on one of its parents.
		get
		{
			if (_rootTransform == null) _rootTransform = Hierarchy.GetComponentInParents<LimbLookup>(transform).transform;
			return _rootTransform;
		}
	}
}
