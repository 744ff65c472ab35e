using UnityEngine;

/// <summary>
/// The brain: each frame the first valid behaviour in priority order becomes the active one and
/// behaves. Without an inspector list, the behaviours on this object are used in their order.
/// Its AI_I_Targets (if any) attack and look at the player character, waiting for one to exist.
/// </summary>
public class AI_BehaviourPrioritizer : MonoBehaviour
{
	public AI_Behaviour[] behaviours = new AI_Behaviour[0];

	AI_Behaviour active;
	AI_I_Targets targets;
	Transform player;

	void Start()
	{
		if (behaviours.Length == 0) behaviours = GetComponents<AI_Behaviour>();
		targets = GetComponent<AI_I_Targets>();
	}

	void Update()
	{
		if (targets != null && player == null)
		{
			GameObject go = GameObject.FindWithTag(Character.PLAYERCHARACTER_TAG);
			if (go == null) return;
			player = go.transform;
			targets[TargetType.ATTACK_TARGET] = player;
			targets[TargetType.LOOK_TARGET] = player;
		}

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
