/*
 * Shows the logged system and GPU report in an on-screen panel that a key toggles. The component
 * starts disabled so OnGUI draws nothing, and it survives scene loads. It waits for level
 * initialization and removes itself unless the settings allow the graphics console; otherwise a
 * coroutine polls the key each frame.
 */
using UnityEngine;
using System.Collections;

public class ShowSystemOutput : MonoBehaviour {

    public KeyCode outputToggleKey = KeyCode.Asterisk;

    private GUIStyle guiStyle;
    
	// Use this for initialization
	IEnumerator Start() {
        enabled = false;
        guiStyle = new GUIStyle();
        guiStyle.normal.textColor = Color.white;
        DontDestroyOnLoad(gameObject);
        yield return LevelInitialization.WaitUntilReady();
        if (!GPUSettings.allowGraphicsConsole) {
            Destroy(gameObject);            
            yield break;
        }

        // Unity coroutines keep running while the component is disabled, so this poll still sees
        // the key when the panel is hidden.
        StartCoroutine("CheckInput");
	}

    private IEnumerator CheckInput() {
        while (true) {
            if (Input.GetKeyUp(outputToggleKey)) {
                ToggleOutput();
            }
            yield return null;
        }
    }

    private void ToggleOutput() {
        enabled = !enabled;
    }

    private void OnGUI() {        
        Rect backgroundBox = new Rect(20, 20, Screen.width - 40, 250);
        GUI.Box(backgroundBox, string.Empty);
        Rect outputRect = new Rect(backgroundBox.x,backgroundBox.y, backgroundBox.width, backgroundBox.height);
        outputRect.x += 20;
        outputRect.y += 20;
        outputRect.width -= 40;
        outputRect.height -= 40;

        // Drawing the text in black, then in white one pixel up and left, gives a drop shadow.
        guiStyle.normal.textColor = Color.black;
        GUI.TextArea(outputRect, GPUSettings.systemOutput, guiStyle);

        outputRect.x -= 1;
        outputRect.y -= 1;
        guiStyle.normal.textColor = Color.white;
        GUI.TextArea(outputRect, GPUSettings.systemOutput, guiStyle);

        Rect buttonRect = new Rect(20, backgroundBox.y + backgroundBox.height, backgroundBox.width, 20);
        // The button sits just below the box and hides the panel the same way the key does.
        if (GUI.Button(buttonRect, "CLOSE")) {
            ToggleOutput();
        }
    }
}
