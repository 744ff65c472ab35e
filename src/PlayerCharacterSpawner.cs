/*
 * A component whose Start and Update callbacks have empty bodies, so it adds no behavior.
 */
using UnityEngine;

public class PlayerCharacterSpawner : MonoBehaviour {
	
	void Start () {
	}
	
	
	void Update () {
	}
}
