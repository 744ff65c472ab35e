/*
 * Turns listed image-effect components off where they count as unsupported, keeping the state
 * requested through SetEnabled in a static table. UpdateEnabled applies each requested state,
 * forced to false for unsupported types, and reruns when fullscreen changes. A type counts as
 * supported when supportedWhenFullscreen is set and the screen is fullscreen, when the platform is
 * not listed, when the version is in range, or when it is not among unsupportedEffects. The static
 * methods read the last-awakened instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SupportImageEffects : MonoBehaviour
{
	private static SupportImageEffects instance;
	
	public RuntimePlatform[] unsupportedPlatforms;
	
	public MonoBehaviour[] unsupportedEffects;
	
	private List<Type> unsupportedTypes = new List<Type>();
	
	public bool supportedWhenFullscreen = true;
	
	public bool disableUnsupported = true;
	
	public float supportedUnder = -1;
	public float supportedOver = -1;
	
	private static Dictionary<MonoBehaviour, bool> effectStatus = new Dictionary<MonoBehaviour, bool>();
	
	private float unityVersion;
	private bool wasFullscreen;
	
	void  Awake ()
	{
		instance = this;
		
		unityVersion = GetUnityVersion();
		
		// When the device is reported supported, unsupportedTypes stays empty, so IsSupported
		// returns true for every type.
		if (GPUSettings.graphicsDeviceSupported)
			return;
		
		unsupportedTypes = new List<Type>();
		foreach (MonoBehaviour m in unsupportedEffects)
		{
			unsupportedTypes.Add(m.GetType());
			if (!IsSupported (m.GetType()))
				SetEnabled (m, m.enabled);
		}
	}
	
	public static void SetEnabled (MonoBehaviour behaviour, bool value)
	{
		// Adds or overwrites the requested state; the component's enabled flag changes only
		// through UpdateEnabled, which needs an instance.
		if (!effectStatus.ContainsKey(behaviour))
			effectStatus.Add (behaviour, value);
		effectStatus[behaviour] = value;
		
		if (instance != null)
			instance.UpdateEnabled();
	}

	
	private void UpdateEnabled ()
	{
		foreach(var s in effectStatus)
		{
			bool value = s.Value;
			
			if (!IsSupported(s.Key.GetType()))
				value = false;
		
			s.Key.enabled = value;
		
		}
	}
	
	
	void Update ()
	{
		if (wasFullscreen != Screen.fullScreen)
			UpdateEnabled();
		
		wasFullscreen = Screen.fullScreen;
	}
	
	void OnDestroy ()
	{
		effectStatus.Clear();
	}
	
		
	private float GetUnityVersion ()
	{
		// Keeps only the digit characters and scales them to one leading digit: a string such as
		// "1.2.3" gives 123 / 10^2 = 1.23.
		string digits = String.Empty;
		
		string raw = Application.unityVersion;
		foreach (char c in raw)
		{
			int result;
			if (int.TryParse(c.ToString(), out result))
				digits+=c;
		}
		
		return int.Parse(digits) / Mathf.Pow(10, digits.Length - 1);
	}
	
	public static bool IsSupported (Type type)
	{
		if (instance.supportedWhenFullscreen)
			if (Screen.fullScreen)
				return true;
			
		if (IsSupportedPlatform())
			return true;
		
		if (IsSupportedVersion())
			return true;
			
		foreach (Type t in instance.unsupportedTypes)
		{
			if (t == type)
				return false;
		}
		
		return true;
	}
	
	public static bool IsSupported<T> ()
	{
		return IsSupported(typeof(T));
	}
	
	private static bool IsSupportedVersion ()
	{
		// supportedUnder defaults to -1, and supportedOver counts only when positive, so the
		// defaults never mark a version supported.
		if (instance.unityVersion < instance.supportedUnder)
			return true;
		if (instance.supportedOver > 0 && instance.unityVersion > instance.supportedOver)
			return true;
		return false;
	}
	
	private static bool IsSupportedPlatform ()
	{
		foreach (RuntimePlatform rp in instance.unsupportedPlatforms)
		{
			if (rp == Application.platform)
				return false;
		}
		return true;
	}
}
