/*
 * Flags the linked flock member for removal when the character dies. The field is a plain
 * MonoBehaviour, so a component that is not an IFlockMember only logs a warning.
 */
using UnityEngine;

public class RemoveFromFlockOnDeath : MonoBehaviour
{
	public CharacterEvents characterEvents;

	public MonoBehaviour flockMember;

	void Start()
	{
		characterEvents.deathEvent.Subscribe(Remove);
	}

	private void Remove(DamageInfo info)
	{
		IFlockMember member = flockMember as IFlockMember;
		if(member != null)
		{
			member.removeFromFlock = true;
		}
		else
		{
			Debug.LogWarning("Linked flockmember is not an actual IFlockMember", flockMember);
		}
	}
}
