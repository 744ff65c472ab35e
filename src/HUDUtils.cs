/*
 * Creates HUDIcon children on the parent's layer, parented to its transform. Most overloads end in
 * the params version, which binds the icon to a 2D element, sets depth and runs the given setting
 * actions before activating the object. Also registers new Element2Ds with a Master2D.
 */
using UnityEngine;

public static class HUDUtils
{
	public static HUDIcon CreateHUDIcon(GameObject parent)
	{
		return CreateHUDIcon(parent, parent.name);
	}

	/// <summary>
	/// The result is not bound to any 2D element; the object name only helps identify it.
	/// </summary>
	public static HUDIcon CreateHUDIcon(GameObject parent, string name)
	{
		return new GameObject("HUDICON: " + name)
		{
			layer = parent.layer,
			transform = 
			{
				parent = parent.transform
			}
		}.AddComponent<HUDIcon>();
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth)
	{
		return CreateHUDIcon(parent, elem, depth, HUDIcon.Sorting.overlay);
	}

	/// <summary>
	/// Unlike the params version, settings here are applied after the object is already active.
	/// </summary>
	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, HUDIcon.Sorting sorting)
	{
		HUDIcon icon = CreateHUDIcon(parent, elem);
		icon.rectangleSettings.useElement2D = true;
		icon.rectangleSettings.element2DName = elem;
		icon.depth = depth;
		icon.sorting = sorting;
		return icon;
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, Texture2D texture)
	{
		return CreateHUDIcon(parent, elem, depth, delegate(HUDIcon hudIcon)
		{
			hudIcon.texture = texture;
		});
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, Texture2D texture, HUDIcon.BlendType blending)
	{
		return CreateHUDIcon(parent, elem, depth, delegate(HUDIcon hudIcon)
		{
			hudIcon.texture = texture;
			hudIcon.blending = blending;
		});
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, Material material)
	{
		return CreateHUDIcon(parent, elem, depth, delegate(HUDIcon hudIcon)
		{
			hudIcon.overrideMaterial = material;
		});
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, params System.Action<HUDIcon>[] setSettings)
	{
		GameObject gameObject = new GameObject("HUDICON: " + elem);
		gameObject.layer = parent.layer;
		gameObject.transform.parent = parent.transform;
		// The object stays inactive while HUDIcon is added and configured, so its Awake and
		// OnEnable run only at activation, when the settings are already in place.
		gameObject.active = false;
		HUDIcon icon = gameObject.AddComponent<HUDIcon>();
		icon.rectangleSettings.useElement2D = true;
		icon.rectangleSettings.element2DName = elem;
		icon.depth = depth;
		// Actions run in the given order, so a later action can override an earlier one.
		foreach (System.Action<HUDIcon> action in setSettings)
		{
			action(icon);
		}
		gameObject.active = true;
		return icon;
	}

	public static Element2D CreateElement2D(Master2D master, GameObject parent, string name, string id, Rect rect)
	{
		GameObject gameObject = new GameObject("Element2D: " + name);
		// Tagged, parented and registered with master, so the new element can be looked up by id
		// like the authored ones.
		gameObject.tag = "Element2D";
		gameObject.transform.parent = parent.transform;
		Element2D element2D = gameObject.AddComponent<Element2D>();
		element2D.identifier = id;
		element2D.rect = rect;
		master.AddElement2D(element2D);
		return element2D;
	}
}
