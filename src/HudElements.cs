/*
 * Serializable groups of inspector settings for HUD numbers, icons and text, with no behaviour of
 * their own. HudNumbers holds layout, spacing and grid counts. HudIcon pairs available and
 * unavailable alphas with element names for background, weapon, ammo, number and text. HudText
 * holds font, colours, shadows and line limits.
 */
using UnityEngine;
using System;

[Serializable]
public class HudNumbers {
	public int beginNumber;
	public bool hideAcces;
	public HUDIcon.Align align;
	public float spacingOffset = 0.2f;
	public float depth = 1;
	
	public int horCount = 4;
	public int verCount = 4;
}


[Serializable]
public class HudIcon {
	public float availableAlpha = 1;
	public float unavailableAlpha = 0.5f;
	
	public string element_Background;
	public string element_Weapon;
	public string element_Ammo;
	public string element_AmmoRequirement;
	public string element_Number;
	public string element_Text;
}


[Serializable]
public class HudText {
	public string startText = "_Test";
	public TextAlignment alignment = TextAlignment.Center;
	public int quality = 12;
	public Font font;
	public bool useDropShadows;
	public Color textColor = Color.white;
	public Color shadowColor = Color.black;
	public int maxLines = 3;
	public float depth = 1;
}
