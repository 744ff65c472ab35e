/*
 * Looks up the named ranged-target limb through LimbLookup on first access and caches it; when
 * selected, a small magenta wire sphere marks it.
 */
using UnityEngine;

public class CharacterTargetLocator : MonoBehaviour
{
	public LimbLookup limbLookUp;
	public string rangedTargetLocation;

	private Transform _targetTransform;
	public Transform targetTransform
	{
		get
		{
			if( _targetTransform == null )
			{
				_targetTransform = limbLookUp.GetLimb( rangedTargetLocation );
			}
			return _targetTransform;
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere( targetTransform.position, 0.1f );
	}
}
