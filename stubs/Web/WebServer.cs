// A plain stand-in for the game's web server: highscores.php, submit.php, connect.php (saves keep their score in the
// same table), user pictures and the files under web/, served over HTTP on 127.0.0.1 with a port chosen at start, scores in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class WebServer {
	public class Entry { public WebUser user; public int level, score; }

	/// <summary>The sample players the table starts with, all on level 1.</summary>
	public static readonly Entry[] samplePlayers = {
		Sample("1001", "Alex Stone", 48), Sample("1002", "Bea Marsh", 44), Sample("1003", "Carl Ridge", 40),
		Sample("1004", "Dana Vale", 36), Sample("1005", "Eli Brook", 32), Sample("1006", "Fay Moor", 28),
		Sample("1007", "Gus Field", 24), Sample("1008", "Hana Glen", 20), Sample("1009", "Ivo Dale", 16),
		Sample("1010", "Jo Heath", 12), Sample("1011", "Kim Ford", 8), Sample("1012", "Lou Banks", 4) };
	static readonly byte[] picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR42mNoaDiAFTEMLQkAs01wAUdONjAAAAAASUVORK5CYII=");
	static readonly List<Entry> table = new List<Entry>();
	static HttpListener listener;
	static string root;

	/// <summary>The server's base address, ending in "/".</summary>
	public static string url { get; private set; }

	static Entry Sample(string uid, string name, int score) {
		return new Entry { user = new WebUser(uid, name, name.Split(' ')[0]), level = 1, score = score };
	}

	/// <summary>Starts the server once per process, serving webDir; returns its base address.</summary>
	public static string Start(string webDir) {
		if (listener != null) return url;
		root = webDir;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		ResetTable();
		new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
		return url;
	}

	/// <summary>Puts the table back to the sample players.</summary>
	public static void ResetTable() {
		lock (table) {
			table.Clear();
			foreach (Entry e in samplePlayers) table.Add(new Entry { user = e.user, level = e.level, score = e.score });
		}
	}

	static string Hash(string s) {
		return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
	}

	static void Answer(HttpListenerContext c) {
		string path = c.Request.Url.AbsolutePath.TrimStart('/');
		NameValueCollection q = c.Request.QueryString;
		if (c.Request.HttpMethod == "POST") q = HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd());
		byte[] body;
		lock (table) {
			if (path == "scripts/highscores.php") body = Text(Highscores(int.Parse(q["level"]), int.Parse(q["offset"]), int.Parse(q["limit"])));
			else if (path == "scripts/submit.php") body = Text(Submit(q));
			else if (path == "src/connect.php") body = Text(Connect(q));
			else if (path.StartsWith("pics/")) body = picture;
			else if (File.Exists(Path.Combine(root, path))) body = File.ReadAllBytes(Path.Combine(root, path));
			else { c.Response.StatusCode = 404; body = Text("not found"); }
		}
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}

	static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

	static string Highscores(int level, int offset, int limit) {
		List<Entry> rows = table.Where(e => e.level == level).OrderByDescending(e => e.score).ToList();
		return JsonSerializer.Serialize(new {
			highscores = rows.Skip(offset).Take(limit).Select(e => new { score = e.score, user = new { e.user.uid, e.user.name, e.user.first_name, e.user.pic_square } }),
			total = rows.Count });
	}

	static string Submit(NameValueCollection q) {
		if (Hash(q["uid"] + q["score"] + q["level"]) != q["signature"]) return "error: wrong signature";
		Keep(q);
		return "success";
	}

	/// <summary>The save: action=set, field=highscores with a uid keeps its score as submit.php does.</summary>
	static string Connect(NameValueCollection q) {
		if (Hash(q["score"] + q["level"] + q["vehicle"] + q["upgrades"] + q["platform"] + q["uid"] + q["challenge"]) != q["signature"]) return "error: wrong signature";
		if (q["action"] == "set" && q["field"] == "highscores" && !string.IsNullOrEmpty(q["uid"])) Keep(q);
		return "success";
	}

	/// <summary>Keeps the best score of the uid on the level.</summary>
	static void Keep(NameValueCollection q) {
		int level = int.Parse(q["level"]), score = int.Parse(q["score"]);
		Entry e = table.Find(x => x.user.uid == q["uid"] && x.level == level);
		if (e == null) {
			WebUser u = table.Select(x => x.user).FirstOrDefault(x => x.uid == q["uid"]);
			if (u == null) u = WebPage.user != null && WebPage.user.uid == q["uid"] ? WebPage.user : new WebUser(q["uid"], q["uid"], q["uid"]);
			table.Add(e = new Entry { user = u, level = level });
		}
		e.score = Math.Max(e.score, score);
	}
}
