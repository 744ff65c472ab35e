// Stand-in for the Unity engine: WWW (HTTP and file:// over a background task) and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();
		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		/// <summary>
		/// The encoding argument is ignored, since Uri.EscapeDataString always escapes as UTF-8,
		/// whereas Unity's WWWForm encodes with the given encoding.
		/// </summary>
		public void AddField(string fieldName, string value, Encoding e)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		Task task;
		readonly int frame;
		byte[] result = new byte[0];
		string err;
		Texture2D tex;
		MovieTexture mov;

		public WWW(string url) : this(url, (WWWForm)null) {}
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			frame = Time.frames;
			Uri uri;
			try { uri = new Uri(new Uri(Application.absoluteURL), url); }
			catch (Exception e) { err = e.Message; done = true; return; }
			task = Task.Run(() => Fetch(uri, form == null ? null : form.data));
		}
		async Task Fetch(Uri uri, byte[] post)
		{
			try
			{
				if (uri.IsFile) result = File.ReadAllBytes(uri.LocalPath);
				else
				{
					HttpResponseMessage r;
					if (post == null) r = await client.GetAsync(uri);
					else
					{
						var content = new ByteArrayContent(post);
						content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
						r = await client.PostAsync(uri, content);
					}
					result = await r.Content.ReadAsByteArrayAsync();
					if ((int)r.StatusCode >= 400) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { err = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + uri.LocalPath : e.Message; }
			done = true;
		}

		public string url { get; private set; }
		// From the frame after the request on, reading it waits for the fetch, so results land on a fixed frame.
		bool Done { get { if (!done && Time.frames > frame) Internal_Wait(); return done; } }
		public bool isDone { get { return Done; } }
		/// <summary>
		/// Jumps straight from 0 to 1 with no values between, unlike Unity's WWW, which reports
		/// partial download progress.
		/// </summary>
		public float progress { get { return Done ? 1f : 0f; } }
		public string error { get { return Done ? err : null; } }
		public byte[] bytes { get { return Done ? result : new byte[0]; } }
		public string text
		{
			get
			{
				if (!Done) return "";
				string s = Encoding.UTF8.GetString(result);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(2, 2); if (Done) tex.LoadImage(result); }
				return tex;
			}
		}
		public void LoadImageIntoTexture(Texture2D t) { if (Done) t.LoadImage(result); }
		public MovieTexture movie
		{
			get
			{
				if (mov == null) mov = new MovieTexture(this) { name = url };
				return mov;
			}
		}
		internal void Internal_Wait() { if (task != null) task.Wait(10000); }
		public void Dispose() {}
	}
}
