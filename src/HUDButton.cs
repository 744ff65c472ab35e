/*
 * Turns a HUD element into a button driven by a ButtonManager found by tag, plus optional select
 * keys. Setting allowSelect feeds the enabled property, which subscribes or unsubscribes the
 * element name with the manager, and alpha also drives enabled through UpdateAlpha. After Start, a
 * per-frame coroutine polls the manager and keys, swaps the background texture between normal and
 * hover, and on a click raises clickEvent and then the virtual OnClick.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

// Handles all button behavior
public class HUDButton : HUDElement {
	public KeyCode[] selectKey;
	public bool defaultSelected;
	public Texture2D normalBackground, hoverBackground;
	public float angle = 0;
	public string elemBackground;
	public float backgroundDepth;
	public EventInfo clickEvent = new EventInfo();

	public bool defaultAllowSelect = true;

	private ButtonManager _manager;
	private ButtonManager manager {
		get {
			return _manager ?? (_manager = Hierarchy.GetComponentWithTag<ButtonManager>());
		}
	}

	private bool _allowSelect;
	public bool allowSelect {
		get {
			return _allowSelect;
		}
		set {
			_allowSelect = value;
			enabled = value;
		}
	}

	public bool allowKeyboardFocus = true;

	private bool _enabled;
	/// <summary>
	/// Within this class this property is used instead of the inherited Behaviour.enabled; it can
	/// only turn on while allowSelect is true, and each change subscribes or unsubscribes with the
	/// manager.
	/// </summary>
	public bool enabled {
		get {
			return _enabled;
		}
		protected set {
			if(value == _enabled) {
				return;
			}

			if(value == false || allowSelect) {
				_enabled = value;

				if(value) {
					Subscribe();
				}
				else {
					Unsubscribe();
				}
			}
		}
	}
	
	public State state {
		get;
		protected set;
	}

	public enum State {
		Dirty, Normal, Hover
	}

	private HUDIcon background;

	protected override void Awake() {
		// Assigning allowSelect here sets enabled, so a selectable button is subscribed before
		// base.Awake and Start run.
		allowSelect = defaultAllowSelect;
		base.Awake();	
    }

	protected override void Start() {
		// Checked before base.Start, whose first UpdateAlpha can still disable the button if its
		// visual alpha is 0.05 or below.
		if(enabled && defaultSelected) {
			MakeSelected();
		}

		InitButton();
		base.Start();
	}

	protected virtual void InitButton() {
		if(normalBackground != null) {
			background = HUDUtils.CreateHUDIcon(this.gameObject, elemBackground, backgroundDepth, normalBackground);
			background.angle = angle;
		}
		CheckState();
	}

	public void ResetState() {
		SetState(state);
	}

	protected void CheckState() {
		StopCoroutine("DoCheckState");
		StartCoroutine("DoCheckState");
	}

	private IEnumerator DoCheckState() {
		while(true) {
			// Check if mouse is hovering over the element
			if((manager.IsSelected(elemBackground) || GetKey(selectKey)) && enabled) {
				// state starts as Dirty, so the first pass always applies a texture.
				if(state != State.Hover) {
					SetState(State.Hover);
				}
				state = State.Hover;
			}
			else {
				if(state != State.Normal) {
					SetState(State.Normal);
				}
				state = State.Normal;
			}

			// Check if mouse has been clicked on this object.
			if(manager.WasClicked(elemBackground) || GetKeyUp(selectKey)) {
				// A click is ignored while disabled, so a button faded to alpha 0.05 or less can't
				// be pressed by mouse or key.
				if(enabled) {
					OnWasClicked();
					OnClick();
				}
			}

			yield return null;	// next frame
		}
	}

	private bool GetKey(KeyCode[] keys) {
		foreach(var key in keys) {
			if(Input.GetKey(key)) {
				return true;
			}
		}
		return false;
	}

	private bool GetKeyUp(KeyCode[] keys) {
		foreach(var key in keys) {
			if(Input.GetKeyUp(key)) {
				return true;
			}
		}
		return false;
	}

	public void MakeSelected() {
		if(enabled) {
			manager.MakeSelected(elemBackground);
		}
	}

	private void Subscribe() {
		// Keyboard focus is requested only when allowed and the button has no dedicated select
		// keys.
		manager.SubscribeButton(elemBackground, allowKeyboardFocus && selectKey.Length == 0);
	}

	private void Unsubscribe() {
		manager.UnsubscribeButton(elemBackground);
	}

	protected virtual void SetState(State state) {
		// A button without a normalBackground has no background icon to swap.
		if(background == null) {
			return;
		}
		switch(state) {
		case State.Normal:
			background.texture = normalBackground;
			break;
		case State.Hover:
			background.texture = hoverBackground;
			break;
		}
	}

	private void OnDestroy() {
		Unsubscribe();
	}

	// Set alpha
	protected override void UpdateAlpha(float alpha) {
		enabled = alpha > 0.05f;

		if(background != null) {
			background.alpha = alpha;
		}
	}

	protected void OnWasClicked() {
		clickEvent.Invoke();
	}

	protected virtual void OnClick() {
	}
}
