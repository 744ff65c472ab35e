/*
 * Draws textured menu buttons from static calls, taking the three background textures and the text
 * style from the MenuButton whose Start ran last. A MenuButton must therefore exist and have
 * started before any RenderButton call, and once it is destroyed the static reference is null. The
 * ButtonManager reports the hover, press and click state for each 2D element name.
 */
using UnityEngine;


public class MenuButton : MonoBehaviour
{
	
	public Texture2D normal;
	public Texture2D hover;
	public Texture2D click;
	public GUIStyle textStyle;
	
	
	
	
	private static MenuButton instance;
	
	void Start()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public static bool RenderButton(ButtonManager manager, string element2D, string text)
	{
		return RenderButton(manager, element2D, new GUIContent(text), true);
	}
	
	public static bool RenderButton(ButtonManager manager, string element2D, string text, bool active)
	{
		return RenderButton(manager, element2D, new GUIContent(text), active);
	}
	
	public static bool RenderButton(ButtonManager manager, string element2D, GUIContent content)
	{
		return RenderButton(manager, element2D, content, true);
	}
	
	public static bool RenderButton(ButtonManager manager, string element2D, GUIContent content, bool active)
	{
		bool selected = manager.IsSelected(element2D);
		bool clicked = manager.IsBeingClicked(element2D);
		Rect bgRect = Master2D.Rectangle(element2D);
		
		// An inactive button always shows the normal texture; otherwise the pressed texture takes
		// priority over the hover texture.
		GUI.DrawTexture(
			bgRect,
			clicked && active? instance.click :
			selected && active? instance.hover :
			instance.normal
		);
		
		RenderButtonText(element2D, content.text, instance.textStyle, selected);
		
		// A click on an inactive button is reported as false.
		return manager.WasClicked(element2D) && active;
	}
	
	public static bool RenderButtonWithIcon(ButtonManager manager, string backgroundElement2D, string iconElement2D, string textElement2D, GUIContent content, bool active)
	{
		bool selected = manager.IsSelected(backgroundElement2D);
		bool result = RenderButton(manager, backgroundElement2D, string.Empty, active);
		
		GUI.DrawTexture(
			Master2D.Rectangle(iconElement2D),
			content.image,
			ScaleMode.ScaleToFit
		);
		
		// This is the shared style object, not a copy, so its backgrounds must be restored after
		// the text is drawn without them.
		GUIStyle newStyle = instance.textStyle;
		
		Texture2D normal = newStyle.normal.background;
		Texture2D hover = newStyle.hover.background;
		
		newStyle.normal.background = null;
		newStyle.hover.background = null;
		
		RenderButtonText(textElement2D, content.text, newStyle, selected);
		
		newStyle.normal.background = normal;
		newStyle.hover.background = hover;
		
		return result;
	}
	
	static void RenderButtonText(string element2D, string text, GUIStyle style, bool selected)
	{
		Color oldColor = style.normal.textColor;
		// A selected button shows its text in the style's hover colour by briefly overwriting the
		// normal colour.
		if (selected) { style.normal.textColor = style.hover.textColor; }
		
		Master2D.TextWithOutline(Master2D.Rectangle(element2D), text, style, Color.black, new Vector2[] { new Vector2(1f, 1f) });
		instance.textStyle.normal.textColor = oldColor;
	}
	
}
