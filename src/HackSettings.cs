/*
 * Loads two patch switches from a config file, letting an Initialize call that overlaps a running
 * load wait for it instead of reading again.
 */
using UnityEngine;
using System.Collections;

public class HackSettings : Initializer
{
	public override bool finished
	{ get { return true; } }
	
	/// <summary>
	/// Stays true until the config has been read.
	/// </summary>
	public static bool applyAudioFix = true;
	public static bool applyFullscreenPatch;
	
	public static bool loadingFinished;
	
	static bool loading; 
	
	public override IEnumerator Initialize()
	{
		// A load is already running, so wait until loadingFinished is set.
		if (loading)
		{
			yield return WaitUntilReady();
		}
		else
		{
			loading = true;
			
			var cfg = new SimpleConfigReader("debug.json.txt");
			loading = true;
			
			yield return cfg.WaitForData();
			
			applyAudioFix      = cfg.data.Read<bool>("enableAudioPatch", false);
			applyFullscreenPatch = cfg.data.Read<bool>("enableFullscreenPatch", false);
		
			loading = false;
		}
		
		loadingFinished = true;
		yield break;
	}
	
	public static Coroutine WaitUntilReady()
	{
		return Coroutines.Run(Wait());
	}
	
	static IEnumerator Wait()
	{
		while (!loadingFinished)
		{
			yield return null;
		}
	}
}
