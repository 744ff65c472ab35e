using UnityEngine;

/// <summary>
/// One behaviour of an enemy's brain (AI_BehaviourPrioritizer): asked IsValid in priority order,
/// activated and deactivated when the choice changes, and told to Behave each frame while active.
/// </summary>
public abstract class AI_Behaviour : MonoBehaviour
{
	public Animation animations;

	public bool isActive { get; private set; }

	Transform _trans;
	protected Transform trans { get { if (_trans == null) _trans = transform; return _trans; } }

	public virtual bool IsValid()
	{
		return false;
	}

	public virtual void Behave()
	{
	}

	public virtual void OnActivate()
	{
		isActive = true;
	}

	public virtual void OnDeactivate()
	{
		isActive = false;
	}

	public virtual void DrawGizmos()
	{
	}

	void OnDrawGizmosSelected()
	{
		DrawGizmos();
	}
}
