/*
 * Base for HUD elements: keeps a local alpha, multiplies it by the alpha of the named HUDLayers
 * layer, and hands the product to the subclass's UpdateAlpha. Awake registers a layer callback;
 * Start calls Initialize, which pushes the first alpha and sets initialized so later changes are
 * forwarded, then runs StartAfterInit once level setup and the translator are ready. Subclasses
 * that build icons in Start do so before calling base.Start, because Initialize calls UpdateAlpha
 * immediately.
 */
using UnityEngine;
using System.Collections;

public abstract class HUDElement : MonoBehaviour {
	private Transform _trans;
	protected Transform trans {
		get {
			if(_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}

	public bool initialized {
		get;
		private set;
	}

	private HUDLayers _hudLayers;
	protected HUDLayers hudLayers {
		get {
			return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD"));
		}
	}

	public string layer;

	public float startAlpha = 1;
	private float _alpha = 1;
	public float alpha {
		get {
			return _alpha;
		}
		set {
			if(_alpha == value) {
				return;
			}
			
			SetAlpha(value);
		}
	}

	public float visualAlpha {
		get {
			// Example: local alpha 0.5 on a layer at 0.4 gives 0.2; with no layer the factor is 1.
			return _alpha * (string.IsNullOrEmpty(layer) ? 1 : hudLayers.GetAlpha(layer));
		}
	}

	protected abstract void UpdateAlpha(float alpha);

	protected Translator translator;

	protected virtual void Awake() {
		alpha = startAlpha;
		
		if(!string.IsNullOrEmpty(layer)) {
			hudLayers.RegisterAlphaUpdate(layer, () => {
				if(initialized) {
					UpdateAlpha(visualAlpha);
				}
			});
		}
	}

	protected virtual void Start() {
		Initialize();
	}
	
	protected void Initialize() {
		UpdateAlpha(visualAlpha);
		initialized = true;

		StartCoroutine(DoAfterInit(StartAfterInit));
	}

	IEnumerator DoAfterInit(System.Action action) {
		yield return LevelInitialization.WaitUntilReady();
		translator = Localization.GetTranslator();

		yield return Localization.WaitForTranslator();

		action();
	}

	// This can be overridden to do logic after initialization, once the translator is ready.
	protected virtual void StartAfterInit() {

	}

	public void SetAlpha(float localAlpha) {
		_alpha = localAlpha;
		if(initialized) {
			UpdateAlpha(visualAlpha);
		}
	}

	// Update HUDLayer alpha
	protected virtual void Update() {
		// Pushed every frame, so layer changes and a missed first update are picked up.
		UpdateAlpha(visualAlpha);
	}

	protected struct FadeInfo {
		public float to;
		public float time;

		public FadeInfo(float to, float time) {
			this.to = to;
			this.time = time;
		}
	}


	public Coroutine Fade(float to, float time) {
		StopCoroutine("DoFade");
		return StartCoroutine("DoFade", new FadeInfo(to, time));
	}

	IEnumerator DoFade(FadeInfo info) {
		float from = alpha;
		Timer t = new Timer(info.time);

		while(t) {
			alpha = Mathf.Lerp(from, info.to, t.progress);
			yield return null;
		}

		alpha = info.to;
	}
}
