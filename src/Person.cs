/*
 * Represents a social-network user shown on the leaderboard, pooled by id so that each id maps to
 * one Person for the whole run. Each Person owns its own copy of the default picture, which
 * survives scene loads. LoadPicture later overwrites that copy in place with the downloaded image,
 * so textures already handed out update without being replaced. Equality compares ids only.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


//Contains information about one Facebook person, used for login and leaderboard
public class Person
{
	
	
	protected static Dictionary<string, Person> pool = new Dictionary<string, Person>();
	
	public static readonly string[] supportedImages =
		new string[] { ".jpg", ".jpeg", ".png" };
	
	static Texture2D _defaultPicture;
	public static Texture2D defaultPicture
	{
		get
		{
			if (_defaultPicture == null)
			{
				// Falls back to a 1x1 transparent texture when the resource is missing, so callers
				// always get a texture.
				_defaultPicture = Resources.Load("default_user_pic") as Texture2D;
				
				if (_defaultPicture == null)
				{
					_defaultPicture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
					_defaultPicture.SetPixel(0, 0, Color.clear);
					_defaultPicture.Apply();
				}
				
				GameObject.DontDestroyOnLoad(_defaultPicture);
			}
			
			return _defaultPicture;
		}
	}
	
	private Person() {}
	
	protected Person(string id, string name, string firstName, string pictureUrl)
	{
		this.id = id;
		this.name = name;
		this.firstName = firstName;
		this.pictureUrl = pictureUrl;
		this.picLoaded = false;
		
		Texture2D defaultPic = defaultPicture;
		
		// A separate copy per person keeps downloads from overwriting the shared default image.
		picture = new Texture2D(
			defaultPic.width,
			defaultPic.height,
			defaultPic.format,
			false
		);
		picture.SetPixels(defaultPic.GetPixels());
		picture.Apply();
		
		GameObject.DontDestroyOnLoad(picture);
	}
	
#region Properties

	public string id { get; private set; }
	public string name { get; private set; }
	public string firstName { get; private set; }
	public string pictureUrl { get; private set; }
	
	public Texture2D picture { get; private set; }
	
	protected bool picLoaded { get; private set; }
	
#endregion

	public static Person Create(string id, string name, string firstName, string pictureUrl)
	{
		Person p;
		
		// A known id returns the pooled instance unchanged, and the name and picture URL passed in
		// are ignored.
		if (pool.ContainsKey(id))
		{
			p = pool[id];
		}
		else
		{
			p = new Person(id, name, firstName, pictureUrl);
			pool.Add(id, p);
		}

		return p;
	}
	
	public static Person Create(Hashtable data)
	{
		// Prefers the uid and pic_square keys and falls back to id and picture; a key missing in
		// both forms gives null, and ToString then throws.
		string id = data.ContainsKey("uid")?
			data["uid"].ToString() :
			data["id"].ToString();
		string pictureUrl = data.ContainsKey("pic_square")?
			data["pic_square"].ToString() :
			data["picture"].ToString();
		string name = data["name"].ToString();
		string firstName = data["first_name"].ToString();
		
		return Create(id, name, firstName, pictureUrl);
	}
	
	public Coroutine LoadPicture()
	{
		return LoadPicture(false);
	}
	
	//Load the picture through WWW
	public Coroutine LoadPicture(bool forceReload)
	{
		return Coroutines.Run( LoadPictureImpl(forceReload) );
	}
	
	IEnumerator LoadPictureImpl(bool reload)
	{
		// Runs at most once unless forced; a failed download still sets picLoaded and leaves the
		// default image in place.
		if (picLoaded && !reload) { yield break; }
		
		//Picture is restricted
		if (!IsValidPictureUrl(pictureUrl)) { yield break; }
		
		WWW www = new WWW(pictureUrl);
		yield return www;
		
		if (string.IsNullOrEmpty(www.error))
		{
			www.LoadImageIntoTexture(picture);
		}
		www.Dispose();
		
		picLoaded = true;
	}
	
	public static bool IsValidPictureUrl(string url)
	{
		// Drops the query string and compares the text after the last dot. For example,
		// pic.JPG?s=1 gives .jpg and passes, while host.com/pic gives .com/pic and fails.
		url = url.Split('?')[0].ToLowerInvariant();
		int dot = url.LastIndexOf('.');
		
		if (dot < 0) { return false; }
		
		string ext = url.Substring(dot, url.Length - dot);
		
		return Array.IndexOf(supportedImages, ext) >= 0;
	}
	
	public override string ToString()
	{
		return string.Format(
			"(id: {0}, name: {1}, firstName: {2}, picture: {3})",
			id, name, firstName, pictureUrl
		);
	}
	
	public override bool Equals(object obj)
	{
		return (this == (obj as Person));
	}
	
	public override int GetHashCode()
	{
		return (id.GetHashCode() + name.GetHashCode());
	}
	
	public static bool operator == (Person a, Person b)
	{
		// The reference check comes first so that two nulls compare equal; a single null is
		// unequal.
		if (object.ReferenceEquals(a, b))
		{
			return true;
		}
		if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
		{
			return false;
		}
		
		return (a.id == b.id);
	}
	
	public static bool operator != (Person a, Person b)
	{
		return !(a == b);
	}
	
}
