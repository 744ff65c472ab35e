// Stand-in for the Unity engine: GameObject (components, activity, tags, layers, find, messages) and SendMessageOptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, dontDestroy, isPrefab;
		Transform trans;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) : this(name, new Type[0]) {}
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			trans = new Transform();
			Attach(trans);
			Engine.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		internal void Attach(Component c) { c.go = this; components.Add(c); if (Engine.suspend > 0) Engine.created.Add(c); }

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, and this stub keeps no list of defined tags; Unity
		/// throws when a tag that is not defined in its tag manager is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error for
		/// any other value.
		/// </summary>
		public int layer { get; set; }
		public bool CompareTag(string t) { return tag == t; }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return Chain(true); } }
		internal bool Chain(bool prefabCounts)
		{
			for (Transform t = trans; t != null; t = t.parentT)
				if (!t.go.activeSelfValue || prefabCounts && t.go.isPrefab) return false;
			return !destroyed;
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Engine.Refresh(this);
		}
		public void SetActiveRecursively(bool state)
		{
			SetFlag(trans, state);
			Engine.Refresh(this);
		}
		static void SetFlag(Transform t, bool state) { t.go.activeSelfValue = state; foreach (Transform c in t.children.ToArray()) SetFlag(c, state); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Refresh(this, false);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
		public Component GetComponentInChildren(Type type)
		{
			if (Chain(false)) { var c = GetComponent(type); if (c != null) return c; }
			foreach (Transform t in trans.children) { var c = t.go.GetComponentInChildren(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}
		void Collect(Type type, bool all, List<Component> list)
		{
			if (!all && !Chain(false)) return;
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform t in trans.children) t.go.Collect(type, all, list);
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Require(Engine.Send(this, methodName, value), methodName, options, this);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Engine.Require(Broadcast(methodName, parameter), methodName, options, this);
		}
		bool Broadcast(string m, object p)
		{
			if (!activeInHierarchy) return false;
			bool any = Engine.Send(this, m, p);
			foreach (Transform t in trans.children.ToArray()) any |= t.go.Broadcast(m, p);
			return any;
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = trans; t != null; t = t.parentT) any |= Engine.Send(t.go, methodName, value);
			Engine.Require(any, methodName, options, this);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (name.Contains("/") ? Engine.PathOf(g).EndsWith("/" + name.TrimStart('/')) && (!name.StartsWith("/") || Engine.PathOf(g) == name) : g.name == name) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag no object carries gives null here, and FindGameObjectsWithTag below gives an empty
		/// array; Unity throws a UnityException from both when the tag itself is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}
}
