using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Images kept beside the page under external/images/, downloaded once per id. GetImage hands out
/// the texture at once and fills it when the download arrives.
/// </summary>
public static class ExternalImages
{
	private const string directory = "external/images/";
	private const string fileExtension = ".png";

	private static Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();
	private static int loading;

	public static Texture2D GetImage(string id)
	{
		Texture2D image;
		if (!images.TryGetValue(id, out image))
		{
			image = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			image.name = id;
			images[id] = image;
			Coroutines.Run(Load(directory + id + fileExtension, image));
		}
		return image;
	}

	public static Coroutine WaitUntilReady()
	{
		return Coroutines.Run(Wait());
	}

	private static IEnumerator Load(string url, Texture2D image)
	{
		loading++;
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			www.LoadImageIntoTexture(image);
		}
		else
		{
			Debug.LogError("Unable to load external image: " + url + "\n" + www.error);
		}
		loading--;
	}

	private static IEnumerator Wait()
	{
		while (loading > 0)
		{
			yield return null;
		}
	}
}
