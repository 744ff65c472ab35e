/*
 * Keeps the fullscreen button greyed out and unselectable until level initialization is ready. It
 * then enables the button unless all three checks hold: the fullscreen patch setting is on, the
 * running engine version matches the configured major and minor numbers, and the current platform
 * is in the listed set. When all three hold, the button stays half-transparent and disabled.
 */
using UnityEngine;
using System.Collections;

public class AVButtonsCheckFullscreen : MonoBehaviour
{
    public HUDButton fullscreenButton;
    public RuntimePlatform[] disableFullscreenForPlatforms;
    /// <summary>
    /// Passed with minorProblem as the major and minor numbers to the version comparison in Start.
    /// </summary>
    public int majorProblem = 3;
    public int minorProblem = 5;

    private IEnumerator Start()
    {
        // The button starts disabled so it cannot be clicked before the checks below have run.
        fullscreenButton.allowSelect = false;
        fullscreenButton.alpha = 0.5f;

        yield return LevelInitialization.WaitUntilReady();

        var isProblemVersion = Support.unityVersion.Equals(majorProblem, minorProblem);
        var isProblemPlatform = IsProblemPlatform();
        var patchEnabled = HackSettings.applyFullscreenPatch;

        if (patchEnabled && isProblemVersion && isProblemPlatform)
        {
            fullscreenButton.allowSelect = false;
            fullscreenButton.alpha = 0.5f;
        }
        else
        {
            fullscreenButton.allowSelect = true;
            fullscreenButton.alpha = 1f;
        }
    }

    private bool IsProblemPlatform()
    {
        var currentPlatform = Application.platform;

        // An empty platform list means no platform counts as a problem, so the button is enabled.
        foreach (var disablePlatform in disableFullscreenForPlatforms)
        {
            if (disablePlatform == currentPlatform)
            {
                return true;
            }
        }

        return false;
    }
}
