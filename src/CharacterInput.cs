/*
 * Wraps Unity's Input so callers get 0 or false while input is disabled. Input is disabled by
 * DisableInput and by the character's death event, and enabled again by EnableInput.
 */
using System.Collections.Generic;

using UnityEngine;

public class CharacterInput : MonoBehaviour {
	Dictionary<string, float> axes;
	CharacterEvents _events;

	bool _inputEnabled = true;
	public bool inputEnabled {
		get {
			return _inputEnabled;
		}
		protected set {
			_inputEnabled = value;
		}
	}

	public float GetAxis(string axisName) {
		// While disabled, axes read 0, so any movement driven by them stops.
		return (inputEnabled ?  Input.GetAxis(axisName) : 0);
	}

	public bool GetButton(string buttonName) {
		return (inputEnabled && Input.GetButton(buttonName));
	}

	public bool GetButtonDown(string buttonName) {
		return (inputEnabled && Input.GetButtonDown(buttonName));
	}

	public bool GetButtonUp(string buttonName) {
		// This one ignores inputEnabled, so releasing a button is still reported while input is
		// disabled.
		return (Input.GetButtonUp(buttonName));
	}
	
	public bool GetKey(KeyCode key) {
		return (inputEnabled && Input.GetKey(key));
	}

	public bool GetKey(string name) {
		return (inputEnabled && Input.GetKey(name));
	}

	public void EnableInput() {
		inputEnabled = true;
	}

	public void DisableInput() {
		inputEnabled = false;
	}
	
	/// <summary>
	/// The events component is found among this object's children on first use and cached.
	/// </summary>
	public CharacterEvents events {
		get {
			if(_events == null) {
				_events = GetComponentInChildren<CharacterEvents>();
			}
			return _events;
		}
	}
	
	void Awake() {
		axes = new Dictionary<string, float>();
		axes.Add("Horizontal", 0);
		axes.Add("Vertical", 0);
	}
	
	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in OnDisable ties the death handler to the
	/// component's enabled state.
	/// </summary>
	void OnEnable() {
		events.deathEvent.Subscribe(OnDeath);
	}
	
	void OnDisable() {
		events.deathEvent.Unsubscribe(OnDeath);
	}
	
	void OnDeath(DamageInfo info) {
		DisableInput();
	}
}
