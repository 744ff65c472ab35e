// Stand-in for the Unity engine: Input fed by the host (keys, buttons, axes, mouse) and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public sealed class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] mouse = new bool[3], prevMouse = new bool[3];
		static Vector3 mousePos;
		static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
		{
			{ "space", KeyCode.Space }, { "tab", KeyCode.Tab }, { "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter },
			{ "escape", KeyCode.Escape }, { "backspace", KeyCode.Backspace }, { "delete", KeyCode.Delete },
			{ "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "left ctrl", KeyCode.LeftControl },
			{ "right ctrl", KeyCode.RightControl }, { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
			{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
			{ "*", KeyCode.Asterisk }, { "+", KeyCode.Plus }, { "-", KeyCode.Minus }, { ",", KeyCode.Comma }, { ".", KeyCode.Period }, { "/", KeyCode.Slash }
		};

		public static void Host_SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void Host_SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
		public static void Host_SetAxis(string name, float value) { axes[name] = value; }
		public static void Host_SetMousePosition(Vector3 position) { mousePos = position; }
		public static void Host_SetMouseButton(int button, bool down) { mouse[button] = down; }
		public static KeyCode Host_KeyFromName(string name)
		{
			name = name.ToLowerInvariant();
			if (names.TryGetValue(name, out var k)) return k;
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !prevKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && prevKeys.Contains(key); }
		/// <summary>
		/// An unknown key name maps to KeyCode.None here, so the call reads false; Unity throws an
		/// ArgumentException for a key name it does not know.
		/// </summary>
		public static bool GetKey(string name) { return GetKey(Host_KeyFromName(name)); }
		/// <summary>
		/// A button the host never set reads false here; Unity throws an ArgumentException for a
		/// button not set up in its input settings.
		/// </summary>
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetButtonDown(string name) { return buttons.Contains(name) && !prevButtons.Contains(name); }
		public static bool GetButtonUp(string name) { return !buttons.Contains(name) && prevButtons.Contains(name); }
		/// <summary>
		/// An axis the host never set gives 0 here, where Unity throws an ArgumentException; no
		/// smoothing is applied, so GetAxisRaw returns the same value.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouse[button] && !prevMouse[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouse[button] && prevMouse[button]; }
		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in keys) if (!prevKeys.Contains(k)) return true;
				foreach (string b in buttons) if (!prevButtons.Contains(b)) return true;
				for (int i = 0; i < 3; i++) if (GetMouseButtonDown(i)) return true;
				return false;
			}
		}

		internal static void Internal_EndFrame()
		{
			prevKeys.Clear(); prevKeys.UnionWith(keys);
			prevButtons.Clear(); prevButtons.UnionWith(buttons);
			Array.Copy(mouse, prevMouse, 3);
		}
		internal static void Reset()
		{
			keys.Clear(); buttons.Clear(); axes.Clear();
			Array.Clear(mouse, 0, 3);
			mousePos = Vector3.zero;
			Internal_EndFrame();
		}
	}
}
