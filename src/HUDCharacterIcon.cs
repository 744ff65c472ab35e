/*
 * Shows the player character's texture as a HUD icon. The character info is looked up on first
 * access from the object tagged PlayerCharacter and then cached. Reset clears that cache so the
 * next access searches again, and the icon's alpha follows the element's alpha.
 */
using UnityEngine;

public class HUDCharacterIcon : HUDElement, IResettable {
	public float depth = 1.0f;
	
	private HUDIcon icon_CharacterForeground;
	public string element_CharacterForeground;
	
	private CharacterInfo _characterInfo;
	
	private CharacterInfo characterInfo {
		get {
			if (_characterInfo == null) {
				GameObject character = GameObject.FindWithTag("PlayerCharacter");
				_characterInfo = character.GetComponentInChildren<CharacterInfo>();
			}
			return _characterInfo;
		}
	}
	
	public void Reset() {
		_characterInfo = null;
	}
	
	protected override void Start () {
		base.Start();
		icon_CharacterForeground = HUDUtils.CreateHUDIcon(this.gameObject, element_CharacterForeground, depth, characterInfo.characterTexture);
	}

	protected override void UpdateAlpha(float alpha) {
		// Skips the update while Start has not yet created the icon.
		if (icon_CharacterForeground != null) {
			icon_CharacterForeground.alpha = alpha;
		}
	}
}
