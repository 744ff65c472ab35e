/*
 * Base for character scripts gated by the allowed flag, which other code switches with Allow and
 * Disallow.
 */
using UnityEngine;

public abstract class CharacterAction : CharacterScript {
	
	protected bool allowed {get; private set;}
	
	public void Allow() {
		allowed = true;
	}
	
	public void Disallow() {
		allowed = false;
	}
}
