using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene lookups by tag and up the parent chain.
/// </summary>
public static class Hierarchy {
	/// <summary>
	/// The first T on or under an object with the tag.
	/// </summary>
	public static T GetComponentWithTag<T>(string tag) where T : Component {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
			T c = go.GetComponentInChildren<T>();
			if (c != null) return c;
		}
		return null;
	}

	/// <summary>
	/// Looks under the type's own name as tag, then falls back to the first active T.
	/// </summary>
	public static T GetComponentWithTag<T>() where T : Component {
		return GetComponentWithTag<T>(typeof(T).Name) ?? (T)Object.FindObjectOfType(typeof(T));
	}

	public static List<T> GetComponentsWithTag<T>(string tag) where T : Component {
		var list = new List<T>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
			T c = go.GetComponent<T>();
			if (c != null) list.Add(c);
		}
		return list;
	}

	/// <summary>
	/// The first T on the object itself or on one of its parents.
	/// </summary>
	public static T GetComponentInParents<T>(Transform t) where T : Component {
		for (; t != null; t = t.parent) {
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	/// <summary>
	/// Lets the object and its children clean up through OnSafeDestroy, then destroys it.
	/// </summary>
	public static void SafeDestroy(GameObject go) {
		go.BroadcastMessage("OnSafeDestroy", SendMessageOptions.DontRequireReceiver);
		Object.Destroy(go);
	}
}
