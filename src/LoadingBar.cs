/*
 * Progress bar that, once visible, reports streaming progress for a named level or for the level
 * loadOffset past the current one. In the editor it uses a timer instead. When loading is done, it
 * shows the loaded text, enables and selects the play button, and dims itself and its label.
 */
using UnityEngine;
using System.Collections;

public class LoadingBar : HUDBar {
	
	public HUDText Label;
	public HUDTilingButton playButton;
	
	public string levelName;
	
	public string loadedText;
	
	public float afterLoadAlpha;
	public int loadOffset = 1;
	public float editorTimerDuration = 1f;
	
	protected override void Start() {
		base.Start();
		StartCoroutine(ProgressUpdate());
	}
	
	private IEnumerator ProgressUpdate() {
		// Waits until the bar has faded in past 0.05 alpha.
		while (visualAlpha <= .05)
			yield return null;
		
		if (Application.isEditor) {
			Timer t = new Timer(editorTimerDuration);
			
			while (t)
			{
				UpdateProgress(t.progress);
				yield return null;
			}
		}
		else if (string.IsNullOrEmpty(levelName)) {
			
			// E.g. current index 2 with loadOffset 1 tracks level 3.
			int levelIndex = Application.loadedLevel + loadOffset;//Application.loadedLevel is current level index
			
			while (!Application.CanStreamedLevelBeLoaded(levelIndex)) {
				UpdateProgress(Application.GetStreamProgressForLevel(levelIndex));
				yield return null;
			}
			
		}
		else
		{
			//load based on level name
			while (!Application.CanStreamedLevelBeLoaded(levelName))
			{
				UpdateProgress(Application.GetStreamProgressForLevel(levelName));
				yield return null;
			}
		}
		
		// Forces a full bar, since the loops exit before reporting 1.
		UpdateProgress(1f);
		Label.SetText(loadedText);
		playButton.allowSelect = true;
		playButton.alpha = 1f;
		playButton.MakeSelected();
		
		Label.alpha = afterLoadAlpha;
		this.alpha = afterLoadAlpha;
	}
}
