/// <summary>
/// The major and minor number of an engine version string such as "3.5.7f6".
/// </summary>
public struct UnityVersion {
	private int major;
	private int minor;

	public UnityVersion(string version) {
		string[] parts = version.Split('.');
		major = int.Parse(parts[0]);
		minor = int.Parse(parts[1]);
	}

	public bool Equals(int major, int minor) {
		return this.major == major && this.minor == minor;
	}
}
