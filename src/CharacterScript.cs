/*
 * Base for character components, giving cached access to the transform and to the Character found
 * first among children, then among parents.
 */
using UnityEngine;

public abstract class CharacterScript : MonoBehaviour
{
	private Transform _trans;
	public Transform trans
	{
		get
		{
			if( _trans == null )
			{
				_trans = transform;
			}
			return _trans;
		}
	}
	
	private Character _character;
	public Character character
	{
		get
		{
			if( _character == null )
			{
				_character = GetComponentInChildren<Character>();
				if( _character == null )
				{
					_character = Hierarchy.GetComponentInParents<Character>(trans);
				}
			}
			return _character;
		}
	}
	
	void OnDrawGizmos()
	{
		// Subclass gizmos are drawn only when the character's debugLevel is not NONE.
		if( character.debugLevel == Character.DebugLevel.NONE )
		{
			return;
		}
		DrawGizmos();
	}
	
	protected virtual void DrawGizmos() {}
}
