/*
 * Creates one HUDIcon per elementMappers entry on this GameObject and applies the element's alpha
 * to all of them.
 */
using UnityEngine;
using System.Collections.Generic;



// Sets a texture on all HUDIcons that are specified
public class HUDIconTexture : HUDElement {
	[System.Serializable]
	public class ElementToTexture {
		public string elementName = string.Empty;
		public Texture2D texture = null;
		public float depth = 0;
		public HUDIcon.BlendType blendType;
	}

	public List<ElementToTexture> elementMappers = new List<ElementToTexture>();
	private List<HUDIcon> icons = new List<HUDIcon>();




	// Use this for initialization
	protected override void Start() {
		// base.Start runs first, so its initial UpdateAlpha finds no icons; they get alpha from
		// the next Update.
		base.Start();
		GenerateTextures();
	}

	/// <summary>
	/// Each call appends icons without removing earlier ones.
	/// </summary>
	public void GenerateTextures() {
		foreach(var mapper in elementMappers) {
			icons.Add(HUDUtils.CreateHUDIcon(this.gameObject, mapper.elementName, mapper.depth, mapper.texture, mapper.blendType));
		}
	}
	
	
	protected override void UpdateAlpha(float newalpha) {
		foreach(var icon in icons) {
			icon.alpha = newalpha;
		}
	}
}
