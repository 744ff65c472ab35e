/*
 * On activation, fades the listed HUD layers out over one second while a cutscene runs. The
 * cutscene waits waitTime, crossfades to cameraScript and turns the player to face world forward
 * over 0.3 seconds. Half a second later it sends DoVictory, then after another 3 seconds fades out
 * and loads sceneToLoad.
 */
using UnityEngine;
using System.Collections;

public class VictoryPhase : LevelPhase
{

    private HUDLayers _hudLayers;
    protected HUDLayers hudLayers
    {
        get
        {
            return _hudLayers ?? (_hudLayers = Hierarchy.GetComponentWithTag<HUDLayers>("HUD"));
        }
    }

    private CameraControl _camControl;
    private CameraControl camControl
    {
        get
        {
            return _camControl ?? (_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl"));
        }
    }

    public string[] hudLayersToHide;

    public CameraScript cameraScript;

    public float waitTime = 3f;

    public string sceneToLoad = "3. ResultScreen";

    private void SetLayerAlpha(string[] layersToSet, float alpha)
    {
        foreach (string layer in layersToSet)
        {
            hudLayers.AddAlphaModifier(this, layer, alpha);
            // At full alpha the modifier is removed right after being added, leaving no modifier
            // from this phase on that layer.
            if (alpha == 1f)
                hudLayers.RemoveAlphaModifier(this, layer);
        }
    }

    public override void OnActivate()
    {
        StartCoroutine("CrossfadeLayers");
        StartCoroutine("DoCutscene");
    }

    IEnumerator CrossfadeLayers()
    {
        Timer timer = new Timer(1f);
        while (timer)
        {
            SetLayerAlpha(hudLayersToHide, 1f - timer.progress);
            yield return null;
        }
        SetLayerAlpha(hudLayersToHide, 0f);
    }

    IEnumerator DoCutscene()
    {
        cutsceneManager.AddCutscene(this);

        Timer timer = new Timer(waitTime);
        while (timer) { yield return null; }
        cameraControl.CrossFade(cameraScript, 1f, 5, EasingType.easeOut, false);
        GameObject player = GameObject.FindWithTag("PlayerCharacter");
        Transform rootTrans = player.transform;
        timer = new Timer(0.3f);
        // Slerps from the player's current facing to world forward, and the assignment after the
        // loop lands exactly on the target.
        Vector3 src = rootTrans.forward;
        Vector3 dst = Vector3.forward;
        while(timer)
        {
            rootTrans.forward = Vector3.Slerp(src, dst, timer.progress);
            yield return null;
        }
        rootTrans.forward = dst;
        yield return new WaitForSeconds(0.5f);

        // RequireReceiver logs an error if no component on the player handles DoVictory.
        player.BroadcastMessage("DoVictory", SendMessageOptions.RequireReceiver);
        timer = new Timer(3f);
        while (timer) { yield return null; }
        // The coroutine yields what FadeOut returns before the scene is loaded.
        yield return Fader.FadeOut(1f);
        Application.LoadLevel(sceneToLoad);
    }

}
