/*
 * Holds named HUD layers, each with an alpha that elements read through GetAlpha and are told
 * about through the layer's alphaUpdate event. Alpha is set directly, faded over time by
 * coroutines, or derived from per-MonoBehaviour modifiers whose minimum is written through
 * SetAlpha. The lookup dictionaries are built lazily, because an element's Awake may call
 * RegisterAlphaUpdate before this component's Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;


public class HUDLayers : MonoBehaviour {
	public bool fadeInLayers = false;
	public float fadeInTime = 0.5f;

	[System.Serializable]
	public class HUDLayer {
		public string id;
		public float startAlpha = 1;
		private float _layerAlpha = 1;

		public float layerAlpha {
			get {
				return _layerAlpha;
			}
			private set {
				_layerAlpha = value;
			}
		}

		private Dictionary<MonoBehaviour, float> modifiers = new Dictionary<MonoBehaviour, float>();

		public void AddAlphaModifier(MonoBehaviour modifier, float alpha) {
			if(!modifiers.ContainsKey(modifier)) {
				modifiers.Add(modifier, alpha);
			}
			else {
				modifiers[modifier] = alpha;
			}

			RecalculateAlpha();
		}

		public void RemoveAlphaModifier(MonoBehaviour modifier) {
			modifiers.Remove(modifier);
			RecalculateAlpha();
		}

		/// <summary>
		/// The layer alpha is the lowest modifier value, capped at 1; e.g. modifiers A at 0.3 and B
		/// at 0.7 give 0.3, removing A gives 0.7, and no modifiers give 1.
		/// </summary>
		private void RecalculateAlpha() {
			float alpha = 1;

			foreach(var modKeyValue in modifiers) {
				if(modKeyValue.Value < alpha) {
					alpha = modKeyValue.Value;
				}
			}
			
			layerAlpha = alpha;
		}
	}

	public HUDLayer[] hudlayers;
	private Dictionary<string, HUDLayer> layers = new Dictionary<string, HUDLayer>();

	private class LayerInfo {
		public float alpha;
		public EventInfo alphaUpdate;

		public LayerInfo(float alpha) {
			alphaUpdate = new EventInfo();
			this.alpha = alpha;
		}
	}
	private Dictionary<string, LayerInfo> layerInfos;
	private bool initialized = false;

	void Awake() {
		if(!initialized) {
			Initialize();
		}	
	}

	void Initialize() {
		// ToDictionary throws on a repeated id, so every configured layer id must be unique.
		layerInfos = hudlayers.ToDictionary(h => h.id, h => new LayerInfo(h.startAlpha));
		layers = hudlayers.ToDictionary(h => h.id, h => h);

		initialized = true;
	}

	void Start() {
		if(fadeInLayers) {
			foreach(var kv in layerInfos) {
				// Each layer fades from 0 up to its configured startAlpha.
				FadeLayer(kv.Key, 0, kv.Value.alpha, fadeInTime);
			}
		}
	}

	/// <summary>
	/// An unknown layer name is ignored here, while SetAlpha throws; the modifier result overwrites
	/// any alpha set directly or by a fade.
	/// </summary>
	public void AddAlphaModifier(MonoBehaviour modifier, string layerName, float alpha) {
		if(layers.ContainsKey(layerName)) {
			var layer = layers[layerName];
			layer.AddAlphaModifier(modifier, alpha);
			SetAlpha(layerName, layer.layerAlpha);
		}
	}

	public void RemoveAlphaModifier(MonoBehaviour modifier, string layerName) {
		if(layers.ContainsKey(layerName)) {
			var layer = layers[layerName];
			layer.RemoveAlphaModifier(modifier);
			SetAlpha(layerName, layer.layerAlpha);
		}
	}

	public void RegisterAlphaUpdate(string id, System.Action action) {
		if(!initialized) {
			Initialize();
		}

		if(!layerInfos.ContainsKey(id)) {
			throw new System.Exception("There is no HUDLayer for id " + id);
		}

		layerInfos[id].alphaUpdate.Subscribe(action);
	}

	public void UnregisterAlphaUpdate(string id, System.Action action) {
		if(!layerInfos.ContainsKey(id)) {
			throw new System.Exception("There is no HUDLayer for id " + id);
		}

		layerInfos[id].alphaUpdate.Unsubscribe(action);
	}

	public Coroutine FadeAllLayers(float to, float time) {
		return FadeAllLayers(-1, to, time);
	}

	public Coroutine FadeAllLayers(float from, float to, float time) {
		Coroutine lastCoroutine = null;
		foreach(var kv in layerInfos) {
			lastCoroutine = StartCoroutine(DoFadeAlpha(kv.Key, from, to, time));
		}
		// Only the last started coroutine is returned (null when there are no layers); the others
		// run alongside it with the same duration.
		return lastCoroutine;
	}

	public Coroutine FadeOtherLayers(string id, float to, float time) {
		return FadeOtherLayers(id, -1, to, time);
	}

	public Coroutine FadeOtherLayers(string id, float from, float to, float time) {
		Coroutine lastCoroutine = null;
		foreach(var kv in layerInfos) {
			if(kv.Key != id) {
				lastCoroutine = StartCoroutine(DoFadeAlpha(kv.Key, from, to, time));
			}
		}
		return lastCoroutine;
	}

	public Coroutine FadeLayer(string id, float to, float time) {
		return FadeLayer(id, -1, to, time);
	}

	public Coroutine FadeLayer(string id, float from, float to, float time) {
		return StartCoroutine(DoFadeAlpha(id, from, to, time));
	}

	IEnumerator DoFadeAlpha(string id, float from, float to, float time) {
		// A negative from, as passed by the overloads with -1, means start from the layer's
		// current alpha.
		if(from < 0) {
			from = GetAlpha(id);
		}
		Timer t = new Timer(time, true);

		while(t) {
			// A new fade does not stop an earlier one on the same layer, so overlapping fades each
			// write every frame.
			SetAlpha(id, Mathf.Lerp(from, to, t.progress));
			yield return null;
		}
		// Setting the target after the loop makes the final value exact.
		SetAlpha(id, to);
	}

	public void SetGlobalAlpha(float alpha) {
		foreach(var kv in layerInfos) {
			SetAlpha(kv.Key, alpha);
		}
	}

	public void SetAlpha(string id, float alpha) {
		if(!layerInfos.ContainsKey(id)) {
			throw new System.Exception("There is no HUDLayer for id '" + id + "'");
		}
		// GetAlpha reads this value; the alphaUpdate callbacks push it to the elements.
		layerInfos[id].alpha = alpha;
		layerInfos[id].alphaUpdate.Invoke();
	}

	public void SetOtherAlpha(string id, float alpha) {
		foreach(var kv in layerInfos) {
			if(kv.Key != id) {
				SetAlpha(kv.Key, alpha);
			}
		}
	}

	public float GetAlpha(string id) {
		if(string.IsNullOrEmpty(id)) {
			return 1;
		}

		// layers and layerInfos are built from the same array, so a key found in one is in the
		// other.
		if(!layers.ContainsKey(id)) {
			throw new System.Exception("There is no HUDLayer for id '" + id + "'");
		}
		return layerInfos[id].alpha;
	}
}
