/*
 * Downloads a language-specific movie, shows it through a GUITexture placed on the MAINMENU_VIDEO
 * rectangle, and plays its audio on a separate AudioSource. Start waits for level setup, then
 * polls until the movie is ready or the download reports an error, and exposes the outcome through
 * isReadyToPlay and isError. During playback the volume follows the muted setting each frame.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class VideoObject : MonoBehaviour
{
	public static string language = "us";
	public static string baseURL = string.Empty;
	public static string directory = "external/video/";
	public static string filename = "wrath.ogv";
	
	private MovieTexture movieTexture;
	private GUITexture guiTexture;
	private AudioSource audio;
	private string url = string.Empty;
	
	private bool ready;
	private bool _isError = false;
	
	public bool isReadyToPlay{ get { return ready; } }
	
	/// <summary>
	/// Valid only after Start has created the movie texture.
	/// </summary>
	public bool isPlaying { get { return movieTexture.isPlaying; } }
	
	public bool isError { get { return _isError;}}
	
	private void Awake()
	{
	}
	
	/// <summary>
	/// In the editor, the base becomes a file URL to the data folder. With an empty base and the
	/// defaults, the result is external/video/us.wrath.ogv. A non-empty language parameter also
	/// replaces the static language for later calls.
	/// </summary>
	public string GetAddress(string filename)
	{
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			baseURL = "file://" + Application.dataPath + "/";

		string languageParameter = ParameterGetter.GetParameter("language", language);
		if (!string.IsNullOrEmpty(languageParameter))
			language = ParameterGetter.GetParameter("language", language);
		else Debug.LogError("Could not retrieve language parameter! Defaulting to '" + language + "'");
		
		StringBuilder sB = new StringBuilder();
		sB.Append(baseURL);
		sB.Append(directory);
		sB.Append(language);
		sB.Append(".");
		sB.Append(filename);
		return sB.ToString();
	}
	
	public Coroutine WaitUntilReady() {
		return StartCoroutine("WaitForReady");
	}
	
	private IEnumerator WaitForReady() {
		while (!ready && !_isError)
			yield return null;
	}
	
	private IEnumerator Start()
	{	
		yield return LevelInitialization.WaitUntilReady();
		
		url = GetAddress(filename);
		Master2D.SubscribeToResolutionUpdates(this);
		WWW www = new WWW(url);
		this.movieTexture = www.movie;
		this.guiTexture = this.gameObject.AddComponent<GUITexture>();
		
		GameObject videoAudio = new GameObject("VideoAudio");
		videoAudio.transform.position = Camera.main.transform.position;
		this.audio = videoAudio.AddComponent<AudioSource>();
		
		// Wait for the movie to be loaded
		while (!this.movieTexture.isReadyToPlay) {
			if (!string.IsNullOrEmpty(www.error))
			{
				_isError = true;
				yield break;
			}
			yield return null;
		}
		ready = true;
		this.guiTexture.texture = this.movieTexture;
		GetRect();		
		this.audio.clip = this.movieTexture.audioClip;
		
		this.movieTexture.Play();
		this.audio.Play();

		while (this.movieTexture.isPlaying)
		{
			if (GameSettings.audioMode == AudioMode.Muted)
				this.audio.volume = 0f;
			else this.audio.volume = 1f;
			yield return null;
		}
	}
	
	/// <summary>
	/// Requires Start to have created the movie and the audio source.
	/// </summary>
	public void Stop()
	{
		movieTexture.Stop();
		audio.Stop();
	}
	
	private void OnResolutionChanged()
	{
		GetRect();
	}
	
	/// <summary>
	/// Converts the top-left-origin rect to the GUITexture's bottom-left pixel inset; e.g. y 100
	/// and height 200 on a 600-high screen give y 300. Zero scale leaves pixelInset alone to set
	/// the drawn size.
	/// </summary>
	private void GetRect()
	{
		Rect r = Master2D.Rectangle("MAINMENU_VIDEO");
		
		float x = ((r.x + r.width/2) / Screen.width); //centered x,y
		float y =  ((r.y + r.height/2) / Screen.height);
		
		transform.localScale = new Vector3(0, 0, 0);
		Rect newPos = r;
		newPos.y = Screen.height - newPos.height - newPos.y;
		guiTexture.pixelInset = newPos;
	}
}
