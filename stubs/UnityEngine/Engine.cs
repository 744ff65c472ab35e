// Stand-in for the Unity engine: the runtime core (lifecycle, messages, coroutines, destroy, clone, scenes, frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static readonly List<Component> created = new List<Component>();
		internal static int suspend, fixedSteps, pendingLevel = -1;
		internal static readonly Assembly engineAsm = typeof(Object).Assembly;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type t, string name)
		{
			if (methodCache.TryGetValue((t, name), out var ms)) return ms;
			ms = new MethodInfo[0];
			for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Object); k = k.BaseType)
			{
				var found = Array.FindAll(k.GetMethods(All), m => m.Name == name);
				if (found.Length > 0) { ms = found; break; }
			}
			return methodCache[(t, name)] = ms;
		}
		static MethodInfo Pick(MethodInfo[] ms, object arg, bool hasArg)
		{
			MethodInfo none = null, one = null;
			foreach (var m in ms)
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) none = m;
				else if (ps.Length > 1) continue;
				else if (arg == null ? !ps[0].ParameterType.IsValueType || !hasArg : ps[0].ParameterType.IsInstanceOfType(arg)) one = m;
			}
			return hasArg && one != null ? one : none ?? one;
		}
		internal static MethodInfo FindMethod(Type t, string name, object arg) { return Pick(Methods(t, name), arg, arg != null); }
		internal static bool Has(MonoBehaviour mb, string name) { return Methods(mb.GetType(), name).Length > 0; }
		internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = Pick(Methods(mb.GetType(), name), arg, hasArg);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			object r;
			try { r = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return true; }
			if (r is IEnumerator ie) mb.StartCoroutine(ie);
			return true;
		}
		internal static bool Send(GameObject g, string name, object value)
		{
			if (!g.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) any |= Call(mb, name, value, value != null);
			return any;
		}
		internal static void Require(bool any, string name, SendMessageOptions o, Object ctx)
		{
			if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!", ctx);
		}
		internal static void LogException(Exception e)
		{
			Host.exceptions++;
			Console.WriteLine("[Exception] " + e);
		}

		// ---- lifecycle ----
		internal static void Refresh(GameObject g, bool recurse = true)
		{
			if (suspend > 0 || g == null) return;
			bool act = g.activeInHierarchy;
			foreach (Component c in g.components.ToArray()) Sync(c, act);
			if (recurse) foreach (Transform t in g.transform.children.ToArray()) Refresh(t.go);
		}
		static void Sync(Component c, bool act)
		{
			if (c.destroyed) return;
			var mb = c as MonoBehaviour;
			if (act && !c.awoken) { c.awoken = true; if ((object)mb != null) Call(mb, "Awake"); }
			if ((object)mb == null || mb.destroyed) return;
			bool on = act && mb.IsOn;
			if (on != mb.wasOn) { mb.wasOn = on; Call(mb, on ? "OnEnable" : "OnDisable"); }
			if (!act && mb.wasActive) StopRoutines(mb, null);
			mb.wasActive = act;
		}
		internal static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb && mb.IsOn && !mb.destroyed) list.Add(mb);
			return list;
		}
		static bool IsLive(MonoBehaviour mb) { return !mb.destroyed && mb.IsOn && mb.go.activeInHierarchy; }
		static void Pass(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && Has(mb, message) && IsLive(mb)) Call(mb, message);
		}
		static void StartPass()
		{
			for (int i = 0; i < 20; i++)
			{
				var todo = Live().FindAll(mb => !mb.started);
				if (todo.Count == 0) return;
				foreach (MonoBehaviour mb in todo)
					if (!mb.started && IsLive(mb)) { mb.started = true; Call(mb, "Start"); }
			}
		}
		internal static List<Object> FindAll(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) list.Add(g);
				foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}
		internal static string PathOf(GameObject g) { return g.transform.parentT == null ? "/" + g.name : PathOf(g.transform.parentT.go) + "/" + g.name; }

		// ---- destroy ----
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				Stop(c => c.owner.transform.IsChildOf(g.transform));
				foreach (Component c in g.components.ToArray()) Teardown(c, false);
				foreach (Component c in g.components.ToArray()) Teardown(c, true);
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.go);
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
				objects.Remove(g);
			}
			else if (o is Transform) Debug.LogError("Destroying the Transform component is not permitted.", o);
			else if (o is Component c)
			{
				Teardown(c, false);
				Teardown(c, true);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Teardown(Component c, bool final)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			if (!final)
			{
				if (mb.wasOn) { mb.wasOn = false; Call(mb, "OnDisable"); }
				StopRoutines(mb, null);
			}
			else if (mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); StopRoutines(mb, null); }
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string name)
		{
			if (!mb.go.activeInHierarchy || mb.destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!", mb);
				return null;
			}
			var c = new Coroutine { owner = mb, routine = e, name = name };
			Step(c);
			if (!c.done && (mb.destroyed || !mb.go.activeInHierarchy)) c.done = true;
			return c;
		}
		static void Step(Coroutine c)
		{
			if (c.done) return;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			object y = c.routine.Current;
			if (y is IEnumerator ie) y = c.owner.StartCoroutine(ie);
			c.waitOn = y;
			c.waitFrame = Time.frames;
			// Each resumes in the order it last yielded.
			routines.Remove(c);
			routines.Add(c);
			c.kind = 0;
			if (y is WaitForSeconds w) { c.kind = 1; c.wake = Time.t + w.seconds - 1e-6; }
			else if (y is WaitForFixedUpdate) { c.kind = 2; c.waitFrame = fixedSteps; }
			else if (y is WaitForEndOfFrame) c.kind = 3;
			else if (y is Coroutine) c.kind = 4;
			else if (y is WWW) c.kind = 5;
		}
		static void Finish(Coroutine c)
		{
			c.done = true;
			foreach (Coroutine w in routines.ToArray())
				if (!w.done && w.kind == 4 && w.waitOn == c) Step(w);
		}
		internal static void StopRoutines(MonoBehaviour mb, string name)
		{
			Stop(c => c.owner == (object)mb && (name == null || c.name == name));
		}
		// Stops them all before any waiter resumes, so that no coroutine of what is stopping runs again.
		static void Stop(Predicate<Coroutine> which)
		{
			var list = routines.FindAll(c => !c.done && which(c));
			foreach (Coroutine c in list) c.done = true;
			foreach (Coroutine c in list) Finish(c);
		}
		static void Resume(params int[] kinds)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || Array.IndexOf(kinds, c.kind) < 0) continue;
				bool ready;
				switch (c.kind)
				{
					case 0: ready = Time.frames > c.waitFrame; break;
					case 1: ready = Time.frames > c.waitFrame && Time.t >= c.wake; break;
					case 2: ready = fixedSteps > c.waitFrame; break;
					case 4: ready = ((Coroutine)c.waitOn).done; break;
					case 5: ready = Time.frames > c.waitFrame && ((WWW)c.waitOn).isDone; break;
					default: ready = true; break;
				}
				if (ready) Step(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// ---- instantiate ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.CloneShallow();
			var map = new Dictionary<Object, Object>();
			GameObject copy;
			suspend++;
			try
			{
				copy = CopyTree(src, null, map);
				copy.name = src.name + "(Clone)";
				copy.transform.localScale = src.transform.localScale;
				copy.transform.position = pos ?? src.transform.position;
				copy.transform.rotation = pos.HasValue ? rot : src.transform.rotation;
				foreach (var kv in map)
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			}
			finally { suspend--; }
			if (suspend == 0) FillCreated();
			Refresh(copy);
			return map[original];
		}
		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
			g.activeSelfValue = s.activeSelfValue;
			map[s] = g;
			map[s.transform] = g.transform;
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[c] = n;
			}
			foreach (Transform t in s.transform.children) CopyTree(t.go, g.transform, map);
			return g;
		}
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool all = src.GetType().Assembly == engineAsm && !(src is MonoBehaviour);
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					if (all ? !f.IsInitOnly : Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			dst.Internal_Cloned(src, map);
		}
		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return SerializableType(f.FieldType, true);
		}
		static bool SerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && SerializableType(t.GetGenericArguments()[0], false);
			if (t.Assembly == engineAsm) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
			return !t.IsGenericType && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			if (t.Assembly == engineAsm && t.IsValueType) return v;
			if (!SerializableType(t, false)) return v;
			bool all = t.Assembly == engineAsm;
			object copy = New(t);
			for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(All))
					if (all ? !f.IsInitOnly : Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}

		static object New(Type t)
		{
			return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
				? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
		}
		// Like Unity's deserialisation: serialized strings, arrays, lists and [Serializable] objects are never null.
		static void FillCreated()
		{
			var list = created.ToArray();
			created.Clear();
			foreach (Component c in list) if (c is MonoBehaviour) Fill(c, c.GetType(), typeof(MonoBehaviour), 0);
		}
		static void Fill(object o, Type type, Type stop, int depth)
		{
			for (Type k = type; k != null && k != stop && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(All))
				{
					if (!Serialized(f) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					Type t = f.FieldType;
					object v = f.GetValue(o);
					if (v == null)
					{
						if (t == typeof(string)) v = "";
						else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
						else if (t.IsClass && depth < 7) v = New(t);
						if (v == null) continue;
						f.SetValue(o, v);
					}
					if (!t.IsArray && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsGenericType && t.Assembly != engineAsm && depth < 7)
					{
						Fill(v, t, typeof(object), depth + 1);
						if (t.IsValueType) f.SetValue(o, v);
					}
				}
		}

		// ---- scenes ----
		internal static void LoadNow(int index)
		{
			var going = objects.FindAll(g => g.transform.parentT == null && !g.dontDestroy && !g.isPrefab);
			var scene = objects.FindAll(g => going.Contains(g.transform.root.go));
			Stop(c => going.Contains(c.owner.transform.root.go));
			// An object unparented during the teardown goes too: the whole scene is unloaded.
			foreach (GameObject g in going) DestroyNow(g);
			foreach (GameObject g in scene) DestroyNow(g);
			pendingDestroy.RemoveAll(o => !o);
			pendingLevel = -1;
			Application.level = index;
			Time.levelStart = Time.t;
			Console.WriteLine("[Scene] " + scenes[index].Key);
			Build(scenes[index].Value);
		}
		internal static void Build(Action build)
		{
			suspend++;
			try { build(); }
			finally { suspend--; }
			var made = created.ToArray();
			FillCreated();
			foreach (Component c in made) if (!c.destroyed) Sync(c, c.go.activeInHierarchy);
			foreach (GameObject g in objects.ToArray()) if (g.transform.parentT == null) Refresh(g);
		}

		// ---- frame ----
		internal static void Frame(float step)
		{
			Time.frames++;
			Time.dt = step * Time.timeScale;
			Time.t += Time.dt;
			Time.real += step;
			StartPass();
			float fdt = Time.fixedDeltaTime;
			// Fixed steps catch up with scaled time without any cap, whereas Unity limits one
			// frame's catch-up by Time.maximumDeltaTime. With a 0.1 s step and a fixedDeltaTime of
			// 0.02 this runs five FixedUpdate passes, and the 1e-7 slack lets the last one land on
			// the frame's time despite rounding.
			while (Time.fixedT + fdt <= Time.t + 1e-7)
			{
				Time.fixedT += fdt;
				Time.inFixed = true;
				fixedSteps++;
				Pass("FixedUpdate");
				Physics.Internal_FixedStep(fdt);
				Resume(2);
				Time.inFixed = false;
			}
			Pass("Update");
			Resume(0, 1, 4, 5);
			Animation.Internal_UpdateAll(Time.dt);
			AudioSource.Internal_UpdateAll(Time.dt);
			Pass("LateUpdate");
			Camera.Internal_UpdateVisibility();
			Camera.Internal_current = Camera.main;
			// OnRenderObject runs once per frame here, and only when Camera.main exists. Unity
			// calls it after each camera renders.
			if (Camera.Internal_current != null) Pass("OnRenderObject");
			RenderImages();
			Camera.Internal_current = null;
			GUI.Host_drawn.Clear();
			// OnGUI runs once per frame here. Unity calls it once per GUI event, so at least once
			// for layout and once for repaint.
			Pass("OnGUI");
			Resume(3);
			foreach (var kv in timedDestroy.ToArray())
				if (Time.t >= kv.Value - 1e-6) { timedDestroy.Remove(kv); pendingDestroy.Add(kv.Key); }
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			Input.Internal_EndFrame();
			if (pendingLevel >= 0) LoadNow(pendingLevel);
		}

		static void RenderImages()
		{
			foreach (Object o in FindAll(typeof(Camera)))
			{
				var cam = (Camera)o;
				if (!cam.enabled) continue;
				Camera.Internal_current = cam;
				var fx = cam.go.components.FindAll(c => c is MonoBehaviour mb && mb.started && IsLive(mb) && Array.Exists(Methods(mb.GetType(), "OnRenderImage"), m => m.GetParameters().Length == 2));
				RenderTexture src = new RenderTexture(Screen.width, Screen.height, 24);
				for (int i = 0; i < fx.Count; i++)
				{
					RenderTexture dst = i == fx.Count - 1 ? null : new RenderTexture(Screen.width, Screen.height, 24);
					MethodInfo m = Array.Find(Methods(fx[i].GetType(), "OnRenderImage"), x => x.GetParameters().Length == 2);
					try { m.Invoke(fx[i], new object[] { src, dst }); }
					catch (TargetInvocationException e) { LogException(e.InnerException); }
					src = dst;
				}
			}
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
			objects.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			routines.Clear();
			created.Clear();
			suspend = fixedSteps = 0;
			pendingLevel = -1;
			Application.level = -1;
			Time.Reset();
			Input.Reset();
			GUI.Host_drawn.Clear();
		}
	}
}
