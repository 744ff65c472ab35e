using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Web-player support: hashes for signatures, the page's address and the engine version.
/// </summary>
public static class Support {
	/// <summary>
	/// The MD5 digest of the UTF-8 text, as lowercase hex.
	/// </summary>
	public static string GetHash(string s) {
		var sb = new StringBuilder();
		foreach (byte b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
		return sb.ToString();
	}

	/// <summary>
	/// The folder of the page the game runs from, ending in "/".
	/// </summary>
	public static string absoluteAddress {
		get {
			string url = Application.absoluteURL;
			return url.Substring(0, url.LastIndexOf('/') + 1);
		}
	}

	public static UnityVersion unityVersion {
		get { return new UnityVersion(Application.unityVersion); }
	}
}
