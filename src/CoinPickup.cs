/*
 * On any trigger entry, plays the optional sound, adds amount to the coin score, raises the
 * coin-pickup game event and onPickUp, then destroys itself.
 */
using UnityEngine;

public class CoinPickup : MonoBehaviour
{
	public int id;
	public AudioAsset sound;
	
	public int amount = 1;
	
	public EventInfo onPickUp = new EventInfo();
	
	void OnTriggerEnter (Collider c)
	{
		if (sound != null)
			AudioPlayer.Blast(sound, this.transform.position);
		
		AddCoins();
		GameEvents.OnGameStateEvent(GameEventType.CoinPickup);
		onPickUp.Invoke();
		Destroy(this.gameObject);
	}
	
	public void AddCoins()
	{
		Scoring.AddCoin(amount);
	}
}
