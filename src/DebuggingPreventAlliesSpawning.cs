/*
 * Finds every attack wave whose combatant prefab is in the player faction and zeroes its spawning
 * settings. It then logs a warning whether or not any were found.
 */
using UnityEngine;

public class DebuggingPreventAlliesSpawning : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AttackWave[] waves = (AttackWave[])FindObjectsOfType(typeof(AttackWave));
		foreach (AttackWave wave in waves) {
			Combatant combatant = wave.combatantPrefab.GetComponent<Combatant>();
			if (combatant.faction == CombatFaction.player) {
				wave.spawnAtStart = 0;
				wave.extrasToSpawn = 0;
				wave.spawnExtrasWhenLessThan = -1;
			} 
		}
		Debug.LogWarning("WARNING: All allied spawning is disabled!");
	}
}
