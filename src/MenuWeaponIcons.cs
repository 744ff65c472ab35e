/*
 * Shows weapon icons on a menu and swaps their textures to match the selected character. Start
 * creates one HUD icon per configured element, subscribes to selection changes and applies the
 * current selection at once. Each change sets every icon's alpha and uses the Andromeda texture
 * for that character and the Perseus texture otherwise. UpdateAlpha writes the element's alpha
 * onto every created icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuWeaponIcons : HUDElement {
	
	private CharacterSelection _selection;
	private float updateAlpha = 0;

	public float availableAlpha = 1;
	public float unavailableAlpha = 0.2f;
	
	[System.Serializable]
	public class WeaponIconSettings {
		public int requiredLvl;
		public string referenceName = "icon";
		public List<IndividualElement> icons = new List<IndividualElement>();
	}
	
	[System.Serializable]
	public class IndividualElement {
		public string element2D = string.Empty;
		public float depth = 1;
		public Texture2D perseusTexture;
		public Texture2D andromedaTexture;
		public HUDIcon.BlendType blendType;
		/// <summary>
		/// Filled at runtime by GenerateTextures and hidden from the inspector.
		/// </summary>
		[HideInInspector]
		public HUDIcon icon;
	}
	
	public List<WeaponIconSettings> elementMappers = new List<WeaponIconSettings>();
	
	private CharacterSelection selection {
		get { return _selection ?? (_selection = Hierarchy.GetComponentWithTag<CharacterSelection>()); }
	}
	
	protected override void Start () {
		base.Start();
		GenerateTextures();
		
		selection.changedSelection.Subscribe(OnChanged);
		// Applying the current selection here gives the icons a texture before any change event
		// arrives.
		OnChanged(CharacterSelection.selectedCharacter);
	}
	
	void GenerateTextures () {
		foreach (var setting in elementMappers) {
			foreach (var icon in setting.icons) {
				// Each icon is created without a texture; OnChanged assigns one right after in
				// Start.
				icon.icon = HUDUtils.CreateHUDIcon(this.gameObject, icon.element2D, icon.depth, null, icon.blendType);
			}
		}
	}

	void OnChanged (CharacterSelectionInfo info) {
		foreach (var setting in elementMappers) {
			var available = true;
			foreach (var icon in setting.icons) {
				icon.icon.alpha = available ? availableAlpha : unavailableAlpha;
				if (info.id == CharacterId.ANDROMEDA) {
					icon.icon.texture = icon.andromedaTexture;
				} else {
					icon.icon.texture = icon.perseusTexture;
				}
			}
		}
	}

	protected override void UpdateAlpha (float alpha)
	{
		foreach (var setting in elementMappers) {
			foreach (var icon in setting.icons) {
				// The icon stays null until GenerateTextures has run in Start.
				if (icon.icon != null) {
					icon.icon.alpha = alpha;
				}
			}
		}
	}
}
