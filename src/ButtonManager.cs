/*
 * Tracks clickable screen regions by string name and decides each frame which one is selected,
 * either by mouse hover or by axis-key navigation. Buttons are added through the SubscribeButton
 * overloads and kept in a list sorted from the highest layer down. IsSelected, IsBeingClicked,
 * WasClicked and MakeSelected look buttons up in that list by name. Update picks the active
 * button: it hit-tests the mouse when the pointer moved more than one pixel or keyboard selection
 * is off, and otherwise searches in the pressed direction from the current button. Plain-rectangle
 * buttons are rescaled when the screen size changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ButtonManager : MonoBehaviour {

	/// <summary>
	/// Name of the catch-all entry that Awake registers over Master2D.screenRect with layer
	/// int.MinValue, so it sorts after every other button in hit-testing.
	/// </summary>
	public const string NO_BUTTON = "_SCREEN";

	/// <summary>
	/// Per-button record: the name used for lookups, a layer for hit order, sounds, and a
	/// HUDIcon.RectangleSettings holding either a fixed rectangle or an Element2D name.
	/// </summary>
	private class ButtonInfo {
		public readonly string name;
		public readonly int layer;
		
		public AudioAsset clickSound { get; private set; }
		public AudioAsset hoverSound { get; private set; }
		public SoundType soundType { get; private set; }
		
		private Timer lastClickPlay;
		private Timer lastOverPlay;
		
		private HUDIcon.RectangleSettings rectangleSettings = new HUDIcon.RectangleSettings();
		public Rect rect
		{
			get {return rectangleSettings.rect;}
			set {rectangleSettings.rect = value;}
		}
		public bool useElement2D { get {return rectangleSettings.useElement2D;}}
		public bool allowKeyboardSelect = true;
		
		public bool Contains(Vector2 mouse) {
			return rectangleSettings.rect.Contains(mouse);
		}
		
		
		//SCREEN SPACE, USUALLY HAS ROW OR COL
		public ButtonInfo(string n, Rect r) : this (n, r, SoundType.Normal, null, null, 0) {}

		/// <summary>
		/// Fixed-rectangle button: useElement2D is false, so OnResolutionChanged rescales its rect
		/// when the screen size changes.
		/// </summary>
		public ButtonInfo(string n, Rect r, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound, int layer) {
			this.soundType = soundType;
			this.hoverSound = hoverSound;
			this.clickSound = clickSound;
			this.name = n; 
			this.rectangleSettings.useElement2D = false;
			this.rectangleSettings.rect = r;
			this.layer = layer;
		}
		
		public ButtonInfo(string element2DID) : this(element2DID, SoundType.Normal, null, null, 0) {}
		
		/// <summary>
		/// Button bound to an Element2D; its name doubles as the element name, and
		/// OnResolutionChanged skips it because useElement2D is true.
		/// </summary>
		public ButtonInfo(string element2D, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound, int layer) {
			this.soundType = soundType;
			this.hoverSound = hoverSound;
			this.clickSound = clickSound;
			this.name = element2D;			
			this.rectangleSettings.useElement2D = true;
			this.rectangleSettings.element2DName  = this.name;
			this.layer = layer;
		}
		
		
		public ButtonInfo(HUDIcon.RectangleSettings rs) : this(rs, SoundType.Normal, null, null, 0) {}
		
		/// <summary>
		/// The name combines the element name with column and row, using 0 for whichever is not
		/// read; e.g. element Grid with getColumn true, column 2 and getRow false gives Grid(2,0).
		/// </summary>
		public ButtonInfo(HUDIcon.RectangleSettings settings, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound, int layer) {
			this.soundType = soundType;
			this.hoverSound = hoverSound;
			this.clickSound = clickSound;
			this.name = settings.element2DName + "(" + (settings.getColumn? settings.column: 0) + "," + (settings.getRow? settings.row: 0) + ")";
			rectangleSettings = settings;
			this.layer = layer;
		}
	}
	
	private enum SelectionType {mouse = 0, keyboard = 1}
	
	public List<KeyCode> selectKeys;
	
	/// <summary>
	/// When true, the rect and element-name overloads throw on a duplicate name; the
	/// RectangleSettings overload does not check.
	/// </summary>
	public bool strict;
	
	/// <summary>
	/// When false, Update selects only by mouse hover and never runs keyboard navigation.
	/// </summary>
	public bool allowKeyboardSelect = true;
	
	/// <summary>
	/// Negates the layer comparison so higher layers sort first and GetMouseSelect returns the
	/// topmost hit. List.Sort is not stable, so buttons on the same layer may change order on each
	/// insert.
	/// </summary>
	private static int CompareButtonInfo(ButtonInfo a, ButtonInfo b) {
		return -a.layer.CompareTo(b.layer);
	}

	public AudioAsset defaultClickSound;
	public AudioAsset defaultHoverSound;
	public AudioPlayer player;

	public Transform parentTransform;

	private List<ButtonInfo> buttons = new List<ButtonInfo>();
	private float screenWidth = Screen.width;
	private float screenHeight = Screen.height;
	
	/// <summary>
	/// Axis reading from the previous GetInputVector call, used to tell a new press from a held
	/// direction.
	/// </summary>
	private Vector2 lastKey;
	private Vector2 lastMouse;
	/// <summary>
	/// Flips Unity's bottom-left mouse origin to the top-left origin of the button rects; e.g. y
	/// 100 on a 600-high screen becomes 500.
	/// </summary>
	public Vector2 mousePosition {
		get {
			Vector2 m = Input.mousePosition;
			m.y = Screen.height - m.y;
			return m;
		}
	}
	private ButtonInfo activeButton;
	/// <summary>
	/// Previous frame's selection; Update compares it so the hover sound plays once per change of
	/// selection.
	/// </summary>
	private ButtonInfo lastButton;
	
	void Awake() {
		if (!this.IsSubscribed(NO_BUTTON))
			SubscribeButton(NO_BUTTON, Master2D.screenRect, SoundType.Off, null, null, int.MinValue, false);
		if (parentTransform != null) {
			this.transform.position = parentTransform.position;
			this.transform.parent = parentTransform;
		}
	}
	
	/// <summary>
	/// Set in Start; before that, subscribing does not pick the button under the mouse.
	/// </summary>
	private bool initalized = false;
	private void Start() {
		initalized = true;
	}
	
	public bool IsSubscribed(string identifier) {
		for (int x = 0; x < buttons.Count; x++) {
			if (buttons[x].name == identifier)
				return true;
		}
		return false;
	}
	
	//  2d  //
			
	public string SubscribeButton(string identifier, Rect r) { return this.SubscribeButton(identifier, r, SoundType.Normal, null, null, 0, true); }
	public string SubscribeButton(string identifier, Rect r, bool allowKeyboardSelect) { return this.SubscribeButton(identifier, r, SoundType.Normal, null, null, 0, allowKeyboardSelect); }
	public string SubscribeButton(string element2D) { return this.SubscribeButton(element2D, SoundType.Normal, null, null, 0, true); }
	public string SubscribeButton(string element2D, bool allowKeyboardSelect) {return this.SubscribeButton(element2D, SoundType.Normal, null, null, 0, allowKeyboardSelect); }

		
	public string SubscribeButton(string identifier, Rect r, int layer) { return this.SubscribeButton(identifier, r, SoundType.Normal, null, null, layer, true); }
	public string SubscribeButton(string element2D, int layer) { return this.SubscribeButton(element2D, SoundType.Normal, null, null, layer, true); }

	public string SubscribeButton(string identifier, Rect r, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound) { return this.SubscribeButton(identifier, r, soundType, hoverSound, clickSound, 0, true); }
	public string SubscribeButton(string element2D, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound) { return this.SubscribeButton(element2D, soundType, hoverSound, clickSound, 0, true); }

	
	/// <summary>
	/// Adds the button and re-sorts by layer. After Start it immediately selects the button under
	/// the mouse, keeping the old selection if none contains it. Returns the stored name.
	/// </summary>
	public string SubscribeButton(string identifier, Rect r, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound, int layer, bool allowKeyboardSelect) {		
		if (strict) Check(identifier);
		ButtonInfo newButton = new ButtonInfo(identifier, r, soundType, hoverSound, clickSound, layer);
		newButton.allowKeyboardSelect = allowKeyboardSelect;
		buttons.Add(newButton);
		buttons.Sort(CompareButtonInfo);
		if (initalized)
			activeButton = GetMouseSelect() ?? activeButton;
		return newButton.name;
	}

	public string SubscribeButton(string element2D, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound, int layer, bool allowKeyboardSelect) {
		if (strict) Check (element2D);
		ButtonInfo newButton = new ButtonInfo(element2D, soundType, hoverSound, clickSound, layer);
		newButton.allowKeyboardSelect = allowKeyboardSelect;
		buttons.Add(newButton);
		buttons.Sort(CompareButtonInfo);
		if (initalized)
			activeButton = GetMouseSelect() ?? activeButton;
		return newButton.name;		
	}
	
	/// <summary>
	/// Skips the strict duplicate check; the returned name is the composed element(column,row)
	/// string, which later lookups must use.
	/// </summary>
	public string SubscribeButton(HUDIcon.RectangleSettings settings, SoundType soundType, AudioAsset hoverSound, AudioAsset clickSound, int layer, bool allowKeyboardSelect) {
		ButtonInfo newButton = new ButtonInfo(settings, soundType, hoverSound, clickSound, layer);
		newButton.allowKeyboardSelect = allowKeyboardSelect;
		buttons.Add(newButton);
		buttons.Sort(CompareButtonInfo);
		if (initalized)
			activeButton = GetMouseSelect() ?? activeButton;
		return newButton.name;		
	}
	
	private void Check(string id) {
		foreach (ButtonInfo b in buttons) {
			if (b.name == id)
				throw new Exception(string.Format("A button with id {0} is allready subscribed", id));
		}
	}

	/// <summary>
	/// Removes only the first button with this name and clears any selection refs to it; unknown
	/// names are ignored.
	/// </summary>
	public void UnsubscribeButton(string identifier) {		
		int removeIndex = -1;
		for (int i=0; i<buttons.Count; i++) {
			if (buttons[i].name == identifier) {
				removeIndex = i;
				break;
			}
		}

		if (removeIndex >= 0) {
			//to prevent dangling references
			if (activeButton != null && activeButton.name == identifier) activeButton = null;
			if (lastButton != null && lastButton.name == identifier) lastButton = null;
			buttons.RemoveAt(removeIndex);
		}
	}

	public bool IsSelected(string s) {
		return (activeButton != null && activeButton.name == s);
	}
	
	/// <summary>
	/// True on every frame the named button is selected while the left mouse button or any select
	/// key is held.
	/// </summary>
	public bool IsBeingClicked(string s) {

		bool keysDown = false;
		foreach (KeyCode key in selectKeys)
			if (Input.GetKey(key))
				keysDown = true;
		
		return IsSelected(s) && (Input.GetMouseButton(0) || keysDown);
	}
	
	/// <summary>
	/// True on the frame the left mouse button or any select key is released while the named button
	/// is selected, and the click sound plays then.
	/// </summary>
	public bool WasClicked(string s) {

		bool keysUp = false;
		foreach (KeyCode key in selectKeys)
			if (Input.GetKeyUp(key))
				keysUp = true;
		
		bool result = IsSelected(s) && (Input.GetMouseButtonUp(0) || keysUp);
		if (result)
			PlayClickSound(activeButton);
		return result;
	}

		/// <summary>
		/// Three-way sign that returns 0 for 0, unlike Mathf.Sign, which returns 1 for 0.
		/// </summary>
		private float Sign(float value)
		{
		    if(value < 0)
		        return -1f;
		    if(value > 0)
		        return 1f;
		    return 0f;
		}

		/// <summary>
		/// Returns a unit step only for a press from rest or a reversal, so holding moves the
		/// selection once. For example, last 0 and current 1 gives 1, last 1 and current 1 gives 0,
		/// and last -1 and current 0 compares 1 with -1 but yields Sign(0), which is 0. Y is
		/// negated because rect y grows downward while the Vertical axis grows upward.
		/// </summary>
		private Vector2 GetInputVector()
		{
			Vector2 result = Vector2.zero;
			Vector2 current = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
			
			if (Mathf.Sign(current.x) != Sign(lastKey.x))
				result.x = Sign(current.x);
			if (Mathf.Sign(current.y) != Sign(lastKey.y))
				result.y = -Sign(current.y);
			
			lastKey = current;
			
			return result;
		}
		
		
		
	#region selection
		/// <summary>
		/// Returns early if the name is already selected and throws if it is unknown. The choice
		/// lasts only until Update reselects, for instance when the mouse moves.
		/// </summary>
		public void MakeSelected(string id) {
			if (activeButton!= null && activeButton.name == id)
				return;
			
			foreach (ButtonInfo b in buttons) {
				if (b.name == id) {
					lastButton = activeButton;
					activeButton = b;
					return;
				}
			}
			throw new Exception("No subscribed button found with id: " + id);
		}

		/// <summary>
		/// Searches from the active button's center, or the screen center if none. Each other
		/// selectable button scores its squared distance divided by the squared projection of its
		/// unit direction onto the input, and buttons behind are skipped. With input (1,0), an
		/// offset of (100,0) scores 10000, while (60,80) scores 10000/0.36, about 27778, so the
		/// aligned one wins. A perpendicular button scores infinity and never wins.
		/// </summary>
		private ButtonInfo GetKeyboardSelect() {
			Vector2 inputVector = GetInputVector();
			
			if (inputVector == Vector2.zero)
				return activeButton;
			
			Vector2 activeCenter = (activeButton == null)? new Vector2(Screen.width/2f,Screen.height/2f) : Math.Center(activeButton.rect);

			float closest = float.PositiveInfinity;
			
			ButtonInfo best = activeButton;
			foreach (ButtonInfo b in buttons) {
				
				if (b != activeButton && b.allowKeyboardSelect)
				{			
					Vector2 center = Math.Center(b.rect);
					Vector2 project = Vector3.Project((center - activeCenter).normalized, inputVector);
					
					if (Sign(Vector2.Dot(project, inputVector)) < 0)
						continue;
					
					float value = (center - activeCenter).sqrMagnitude / project.sqrMagnitude;
					if (value < closest) {
						closest = value;
						best = b;
					}
				}
			}
			return best;
		}
		
		/// <summary>
		/// First button in layer order containing the flipped mouse position, or null.
		/// </summary>
		private ButtonInfo GetMouseSelect() {
			foreach (ButtonInfo b in buttons) {
				if (b.Contains(this.mousePosition)) return b;
			}
			return null;
		}
	#endregion
	
	#region sound
		/// <summary>
		/// Falls back to the default hover sound; SoundType.Off or a missing player means silence.
		/// </summary>
		private void PlayHoverSound(ButtonInfo button) {
			if (player == null || button.soundType == SoundType.Off) return;
			AudioAsset asset = button.hoverSound ?? this.defaultHoverSound;
			if (asset != null) player.PlayAsset(asset);
		}
	
		private void PlayClickSound(ButtonInfo button) {
			if (player == null || button.soundType == SoundType.Off) return;
			AudioAsset asset = button.clickSound ?? this.defaultClickSound;
			if (asset != null) player.PlayAsset(asset);
		}
	#endregion
	
	/// <summary>
	/// A mouse move can set the selection to null when nothing is hit. The hover sound plays only
	/// on a change to a non-null button. The resolution check runs even with no buttons.
	/// </summary>
	protected void Update() {		
		if (buttons.Count > 0) {
			
			activeButton = ((mousePosition - lastMouse).sqrMagnitude > 1f || !allowKeyboardSelect)?
				GetMouseSelect() : GetKeyboardSelect();
			if(lastButton != activeButton && activeButton != null)
				PlayHoverSound(activeButton);
			
			lastButton = activeButton;
			lastMouse = mousePosition;
		}
		
		if (screenWidth != Screen.width || screenHeight != Screen.height)
			OnResolutionChanged();
	}

	/// <summary>
	/// Scales fixed rectangles by new over old screen size; e.g. going from 800x600 to 1600x1200
	/// turns (100,50,200,40) into (200,100,400,80). The stored size is updated last, so the ratios
	/// use the old size.
	/// </summary>
	protected void OnResolutionChanged() {
		
		foreach (ButtonInfo b in buttons) {
			if (b.useElement2D == false) {
				float xScale = Screen.width / screenWidth;
				float yScale = Screen.height / screenHeight;
				float x = b.rect.x * xScale;
				float y = b.rect.y * yScale;
				float width = b.rect.width * xScale;
				float height = b.rect.height * yScale;
				b.rect = new Rect(x, y, width, height);
			}
		}
		
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}
}
