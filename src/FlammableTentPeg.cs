/*
 * When this peg dies, spawns burnPrefab at the peg with no rotation and forwards the damage info
 * to masterCharacterEvents.OnReceivedDamage.
 */
using UnityEngine;

public class FlammableTentPeg : MonoBehaviour {

	public CharacterEvents characterEvents;
	
	public CharacterEvents masterCharacterEvents;
	
	public GameObject   burnPrefab;
	
	void Start () {
		characterEvents.deathEvent.Subscribe(Burn);
	}
	
	void Burn(DamageInfo dinfo)
	{
		Instantiate(burnPrefab, transform.position, Quaternion.identity);
		
		masterCharacterEvents.OnReceivedDamage(dinfo);
	}
}
