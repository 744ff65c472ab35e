using UnityEngine;

/// <summary>
/// The brain: each frame the first valid behaviour in priority order becomes the active one and
/// behaves. Without an inspector list, the behaviours on this object are used in their order.
/// </summary>
public class AI_BehaviourPrioritizer : MonoBehaviour
{
	public AI_Behaviour[] behaviours = new AI_Behaviour[0];

	AI_Behaviour active;

	void Start()
	{
		if (behaviours.Length == 0) behaviours = GetComponents<AI_Behaviour>();
	}

	void Update()
	{
		AI_Behaviour chosen = null;
		foreach (AI_Behaviour behaviour in behaviours)
		{
			if (behaviour.IsValid())
			{
				chosen = behaviour;
				break;
			}
		}

		if (chosen != active)
		{
			if (active != null) active.OnDeactivate();
			active = chosen;
			if (active != null) active.OnActivate();
		}

		if (active != null) active.Behave();
	}
}
