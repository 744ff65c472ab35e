/*
 * A level phase for a fight that is shaped by a static flag shared by all instances. The first
 * activation plays a short camera cutscene around the player drawing a sword, and later
 * activations only draw the sword. On activation it also subscribes to game state events,
 * completing when MinotaurDead arrives, and crossfades HUD layers over one second. Awake enables
 * notificationTrigger only after a first activation has happened, and the static Reset restores
 * first-time behaviour.
 */
using UnityEngine;
using System.Collections;

public class MinotaurPhase : LevelPhase
{
    private HUDLayers _hudLayers;
    public string[] hudLayersToShow;
    public string[] hudLayersToHide;

    protected HUDLayers hudLayers
    {
        get
        {
            return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD"));
        }
    }

    public CameraScript cameraScript;
    public Collider notificationTrigger;

    /// <summary>
    /// Static, so the value is shared by every instance and stays until Reset is called.
    /// </summary>
    static bool firstTrigger = true;

    private void Awake()
    {
        if (!firstTrigger)
            notificationTrigger.enabled = true;
        else
            notificationTrigger.enabled = false;
    }
    

    public static void Reset()
    {
        firstTrigger = true;
    }

    private void SetLayerAlpha(string[] layersToSet, float alpha)
    {
        foreach (string layer in layersToSet)
        {
            hudLayers.AddAlphaModifier(this, layer, alpha);
            // At full alpha the modifier is removed right after being added, so a fully shown
            // layer ends with no modifier from this phase rather than one set to 1.
            if (alpha == 1f)
                hudLayers.RemoveAlphaModifier(this, layer);
        }
    }

    public override void OnActivate()
    {
        // Unsubscribed again in OnDestroy.
        GameEvents.gameStateEvent.Subscribe(this.OnGameEvent);
        SetLayerAlpha(hudLayersToShow, 0f);
        StartCoroutine("CrossfadeLayers");
        

        if (firstTrigger) 
            StartCoroutine("DoCutscene");
        else
            StartCoroutine("DrawSword");

        // Cleared only after the coroutine has been chosen, so just the first activation takes the
        // cutscene path.
        firstTrigger = false;
    }

    private void OnDestroy()
    {
        GameEvents.gameStateEvent.Unsubscribe(this.OnGameEvent);
    }

    void OnGameEvent(GameEventType eventType)
    {
        if (eventType == GameEventType.MinotaurDead)
        {
            completed = true;
        }
    }

    IEnumerator CrossfadeLayers()
    {
        Timer timer = new Timer(1f);
        while (timer)
        {
            SetLayerAlpha(hudLayersToShow, timer.progress);
            SetLayerAlpha(hudLayersToHide, 1f - timer.progress);
            yield return null;
        }
        SetLayerAlpha(hudLayersToShow, 1f);
        SetLayerAlpha(hudLayersToHide, 0f);
    }

    IEnumerator DrawSword()
    {
        GameObject player = GameObject.FindWithTag("PlayerCharacter");
        CharacterGroundedChecker groundedCheck = player.GetComponentInChildren<CharacterGroundedChecker>();
        // Waits until the player reports being grounded before sending DrawSword; RequireReceiver
        // logs an error if no component handles the message.
        while (!groundedCheck.isGroundedRaw)
        {
            yield return null;
        }
        player.BroadcastMessage("DrawSword", SendMessageOptions.RequireReceiver);
    }

    IEnumerator DoCutscene()
    {
        cutsceneManager.AddCutscene(this);
        // Timing: the camera blends over 0.3 s, 0.1 s later the sword draw waits for grounding,
        // then 1 s passes, a 1 s crossfade with null starts, and the cutscene is removed 0.5 s
        // into it.
        cameraControl.CrossFade(cameraScript, .3f, 5, EasingType.easeInOut, false);
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine("DrawSword");
        yield return new WaitForSeconds(1f);
        cameraControl.CrossFade(null, 1f, 5, EasingType.easeInOut, false);
        yield return new WaitForSeconds(0.5f);
        // Removing the cutscene lets phases waiting in WaitForActivate proceed.
        cutsceneManager.RemoveCutscene(this);
    }
}
