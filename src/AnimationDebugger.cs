/*
 * Draws an editor-only on-screen table of Animation states, with one row per watched clip and one
 * color per set. Each OnGUI pass may first replace the sets with every state of the Animation. It
 * then resizes the color list to match the sets, sorts each set by the chosen mode and draws the
 * rows from top to bottom. Each row fills a bar in proportion to the state's weight and shows its
 * layer, weight, normalized time, speed and name. The text is white while the clip is playing and
 * black otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationDebugger : MonoBehaviour {
	public enum SortMode {
		Default, Layer, Name, NormalizedTime, Speed, Weight
	}
	
	[System.Serializable]
	public class AnimationSet {
		public List<string> animations = new List<string>();
	}
	
	public Animation animations;
	public SortMode sortMode = SortMode.Default;
	public List<AnimationSet> animationSetsToWatch = new List<AnimationSet>();
	public bool monitorAll = false;
	public float backgroundAlpha = 0.3f;
	public List<Color> colors = new List<Color>();
	
	private void Awake() {
		// Outside the editor the component removes itself, so the overlay does not run in a player
		// build.
		if(!Application.isEditor)
			Destroy(this);
	}
	
	private void MakeColors() {
		// Keeps colors one-to-one with sets by trimming extras or adding random opaque colors, so
		// colors[i] in OnGUI stays in range.
		if(colors.Count > animationSetsToWatch.Count) {
			colors.RemoveRange(animationSetsToWatch.Count, colors.Count - animationSetsToWatch.Count);
		} else {
			while(colors.Count < animationSetsToWatch.Count) {
				colors.Add(Imaging.randomOpaqueColor);
			}
		}
	}
	
	private void OnGUI() {
		if(monitorAll) {
			MonitorAllStates();
			// The flag is cleared so the rebuild happens once per time it is set.
			monitorAll = false;
		}
		
		MakeColors();
		
		Sort();
		
		Rect r = new Rect(5, 5, Screen.width - 10, 20);
		
		for(int i = 0 ; i < animationSetsToWatch.Count ; i ++) {
			Color c = colors[i];
			AnimationSet aSet = animationSetsToWatch[i];
			
			foreach(string s in aSet.animations) {
				AnimationState a = animations[s];
				
				Color bg = c;
				bg.a = backgroundAlpha;
				GUI.color = bg;
				GUI.DrawTexture(r, Imaging.blankTexture);
				// Doubling alpha makes the weight bar stronger than the background. For example,
				// 0.3 becomes 0.6, and a weight of 0.5 fills half the row width.
				bg.a *= 2;
				GUI.color = bg;
				GUI.DrawTexture(new Rect(r.x, r.y, r.width * a.weight, r.height), Imaging.blankTexture);
			
				GUI.color = (animations.IsPlaying(s) ? Color.white : Color.black);
				Rect r2 = r;

				r2.x += 10;
				GUI.Label(r2, "L: " + (a.layer.ToString("00")));
				
				r2.x += 70;
				GUI.Label(r2, "W: " + a.weight.ToString("#0.000"));
				
				r2.x += 90;
				GUI.Label(r2, "NT: " + a.normalizedTime.ToString("#0.000"));
				
				r2.x += 90;
				GUI.Label(r2, "S: " + a.speed.ToString("#0.000"));
				
				r2.x += 95;
				GUI.Label(r2, a.name);
				
				r.y += (r.height + 1);
			}
			
		}
	}
	
	public void MonitorAllStates() {
		AnimationSet aSet = new AnimationSet();

		foreach(AnimationState st in animations) {
			aSet.animations.Add(st.name);
		}
		
		animationSetsToWatch.Clear();
		animationSetsToWatch.Add(aSet);
	}
	
	private void Sort() {
		if(sortMode == SortMode.Default)
			return;
		
		foreach(AnimationSet set in animationSetsToWatch) {
			set.animations.Sort(AnimationSorter);
		}
	}
	
	public int AnimationSorter(string a, string b) {
		AnimationState a1 = animations[a];
		AnimationState a2 = animations[b];
		
		int ret = 0;
		switch(sortMode) {
		case SortMode.Default: return 0;
		case SortMode.Layer: ret = a2.layer.CompareTo(a1.layer); break;
		case SortMode.NormalizedTime: ret = a2.normalizedTime.CompareTo(a1.normalizedTime); break;
		case SortMode.Weight: ret = a2.weight.CompareTo(a1.weight); break;
		case SortMode.Speed: ret = a2.speed.CompareTo(a1.speed); break;
		}
		
		// Each comparison puts a2 first so values sort descending, and ties fall back to ascending
		// name order.
		return ret == 0 ? a1.name.CompareTo(a2.name) : ret;
	}
}
