/*
 * Helpers that convert between Unity layer masks, layer indices and layer names, plus a square
 * wave.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Physical  {
	/// <summary>
	/// Only a single-bit mask matches: a mask of 8 gives 3, and any multi-bit or empty mask gives
	/// 0.
	/// </summary>
	public static int ToLayerNumber(LayerMask mask) {	
		for (int i = 0; i < 32; i++) { 			
			if (1 << i == mask)  {
				return i;									
			}
    	}
		return 0;
	}
	
	public static string ToLayerName(LayerMask mask) {				
		return LayerMask.LayerToName(ToLayerNumber(mask));
	}
	
	public static LayerMask[] EnumerateLayers(LayerMask mask) {
		var layers = new List<LayerMask>();
		for (int i = 0; i < 32; i++) { 			
			if (((1 << i) & mask.value) != 0) {
				layers.Add((LayerMask)(1 << i));				
			}
    	}				
		return layers.ToArray();
	}
	
	public static LayerMask GetLayer(int number) {
		return 1 << number;
	}
	
	public static LayerMask GetLayer(string name) {
		return (1 << LayerMask.NameToLayer(name));
	}
	
	public static bool ContainsLayer(LayerMask mask, string layerName) {
		return (mask & GetLayer(layerName)) != 0;
	}
	
	public static bool ContainsLayer(LayerMask mask, int layer) {
		return (mask & GetLayer(layer)) != 0;
	}
	
	public static float SquareWave(float t) {
		// Returns -1 for the first half of each unit period and 1 for the second, so 0.25 gives -1
		// and 0.75 gives 1.
		return (t % 1) < 0.5f ? -1 : 1;
	}
}
