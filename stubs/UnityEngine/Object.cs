// Stand-in for the Unity engine: Object (Unity null, Destroy, Instantiate, Find), ScriptableObject, TrackedReference, HideFlags.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// DontSave is 4 and HideAndDontSave is 13 here. In Unity they are 52 and 61, because Unity's
	/// DontSave also takes in the build and unload flags that this enum lacks.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class Object
	{
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;
		string objName = "";

		public string name
		{
			get { return this is Component c ? c.gameObject.name : objName; }
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.t + t)); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			if (obj is GameObject g) g.dontDestroy = true;
			else if (obj is Component c) c.gameObject.dontDestroy = true;
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var l = Engine.FindAll(type);
			var a = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), l.Count);
			l.CopyTo(a);
			return a;
		}
		public static Object FindObjectOfType(Type type) { var l = Engine.FindAll(type); return l.Count > 0 ? l[0] : null; }
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.id = ++lastId; return o; }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here, whereas Unity's CreateInstance also calls Awake and
		/// OnEnable on the new object.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class TrackedReference
	{
		protected virtual bool IsAlive { get { return true; } }
		public static bool operator ==(TrackedReference a, TrackedReference b)
		{
			bool an = (object)a == null || !a.IsAlive, bn = (object)b == null || !b.IsAlive;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(TrackedReference a, TrackedReference b) { return !(a == b); }
		public override bool Equals(object o) { return o is TrackedReference t && this == t; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}
}
