// A plain stand-in for the game's web server / web page: a Facebook user as the page and the server know it.
public class WebUser {
	public string uid, name, first_name;

	public WebUser(string uid, string name, string first_name) { this.uid = uid; this.name = name; this.first_name = first_name; }

	public string pic_square { get { return WebServer.url + "pics/" + uid + ".png"; } }
}
