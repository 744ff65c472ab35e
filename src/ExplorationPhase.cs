/*
 * A level phase that hides chosen HUD layers at Awake by registering zero-alpha modifiers for both
 * lists. When activated, it registers itself as a cutscene, fades the screen in and raises the
 * alpha of the hudLayersToShow layers over one second, then ends the cutscene. On completion the
 * modifiers for both lists are removed one frame later.
 */
using UnityEngine;
using System.Collections;

public class ExplorationPhase : LevelPhase 
{
    private HUDLayers _hudLayers;

    public string[] hudLayersToShow;
    public string[] hudLayersToHide;

    protected HUDLayers hudLayers
    {
        get
        {
            // Looked up by the "HUD" tag on first use and cached after that.
            return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD"));
        }
    }

    private void SetLayerAlpha(string[] layersToSet, float alpha)
    {
        foreach (string layer in layersToSet)
        {
            hudLayers.AddAlphaModifier(this, layer, alpha);
        }
    }

    private void Awake()
    {
        SetLayerAlpha(hudLayersToShow, 0f);
        SetLayerAlpha(hudLayersToHide, 0f);

        Fader.Maxxed();
    }

    public override void OnActivate()
    {
        cutsceneManager.AddCutscene(this);
        StartCoroutine("FadeInAndStart");
    }

    public override void OnCompleted()
    {
        StartCoroutine("WaitAndRemoveAlpha");
        base.OnCompleted();
    }

    IEnumerator WaitAndRemoveAlpha()
    {
        yield return null;
        foreach (string layer in hudLayersToShow)
        {
            hudLayers.RemoveAlphaModifier(this, layer);
        }

        foreach (string layer in hudLayersToHide)
        {
            hudLayers.RemoveAlphaModifier(this, layer);
        }
    }

    IEnumerator FadeInAndStart()
    {
        Fader.FadeIn(1f);
        Timer timer = new Timer(1f);
        // Loops while the timer converts to true, passing its progress to the shown layers as
        // their alpha each frame.
        while (timer)
        {
            SetLayerAlpha(hudLayersToShow, timer.progress);
            yield return null;
        }
        // Sets exactly 1 after the loop, because the last progress value read inside the loop can
        // be below 1.
        SetLayerAlpha(hudLayersToShow, 1f);

        cutsceneManager.RemoveCutscene(this);
    }
}
