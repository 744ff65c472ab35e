/*
 * Loads a JSON graphics settings file at startup, records which GPU device IDs are unsupported
 * plus two flags, and logs a system and GPU report. Initialize runs DownloadSettingsFile, which
 * fetches the file, validates it through Parse and stores the results via GetSettings; Initialize
 * then writes the report. All results live in static fields, so every instance and caller sees the
 * same settings. A second Initialize that starts while a load is running waits for loadingFinished
 * instead of downloading again. Other code can wait the same way through WaitUntilReady.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

public class GPUSettings : Initializer {

    private bool _finished;

    public static string directory = "external/settings/";
    public static string fileName = "gfxSettings";
    public static string fileExtension = ".json.txt";

    public static bool loadingFinished = false;
    private static bool loading = false;

    /// <summary>
    /// Keys are GPU device IDs as decimal strings, and only the keys are checked.
    /// </summary>
    private static Dictionary<string, string> unsupportedCards = new Dictionary<string, string>();

    private static bool _alwaysDisableForMac = false;
    private static bool _allowGraphicsConsole = false;

    public static bool alwaysDisableForMac {
        get {
            return _alwaysDisableForMac;
        }
    }

    public static bool allowGraphicsConsole {
        get {
            return _allowGraphicsConsole;
        }
    }

    private static string _systemOutput = string.Empty;
    public static string systemOutput {
        get {
            return _systemOutput;
        }
    }

    public static bool graphicsDeviceSupported {
        get {
            if (alwaysDisableForMac) return false;
            // Matches the device ID as text, so an ID of 1234 needs the key "1234". With an empty
            // list, every card passes unless the Mac override is set.
            return !unsupportedCards.ContainsKey(SystemInfo.graphicsDeviceID.ToString());
        }
    }

    public override IEnumerator Initialize() {        
        // loading is static, so a concurrent call from any instance lands here and only waits;
        // both paths end by marking loading finished.
        if (loading) {
            yield return WaitUntilReady();
        } else {
            loading = true;        
            // The download can end early on timeout, error or an invalid file; system info is still
            // logged and loadingFinished still set, leaving the previous settings in place.
            yield return StartCoroutine(DownloadSettingsFile());        
            OutputSystemSettings();
            loading = false;
        }
        loadingFinished = true;
        _finished = true;
    }

    private void OutputSystemSettings() {
        StringBuilder builder = new StringBuilder();
        builder.Append("----- SYSTEM INFO -----\n");
        builder.Append("SYSTEM_OS\t\t: " + SystemInfo.operatingSystem + "\n");
        builder.Append("SYSTEM_CPU\t\t: " + SystemInfo.processorType + "\n");
        builder.Append("SYSTEM_MEM\t\t: " + SystemInfo.systemMemorySize + "\n");
        builder.Append("----- GPU -----\n");
        builder.Append("GPU_ID\t\t\t: " + SystemInfo.graphicsDeviceID+"\n");
        builder.Append("GPU_NAME \t\t: " + SystemInfo.graphicsDeviceName + "\n");
        builder.Append("GPU_VENDOR\t\t: " + SystemInfo.graphicsDeviceVendor + "\n");
        builder.Append("GPU_SHADERLEVEL\t: " + SystemInfo.graphicsShaderLevel + "\n");
        builder.Append("GPU_MEM\t\t\t: " + SystemInfo.graphicsMemorySize + "\n");
        _systemOutput = builder.ToString();
        Debug.Log(systemOutput);
    }

    private IEnumerator DownloadSettingsFile() {
        StringBuilder builder = new StringBuilder();

        string baseURL = string.Empty;
        if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {
            baseURL = "";
        } else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
            baseURL = "file://" + Application.dataPath + "/";
        }

        builder.Append(baseURL);
        builder.Append(directory);
        builder.Append(fileName);
        builder.Append(fileExtension);
        string address = builder.ToString();
        WWW www = new WWW(address);
        Timer time = new Timer(3f);
        // Polls once per frame. It gives up only when the timer check fails while progress is
        // still under 0.1, so a download that has started keeps going.
        while (!www.isDone) {
            if (!time && www.progress < 0.1f) {
                Debug.LogError("Unable to find GPUSettings: " + address);
                yield break;
            }
            yield return null;
        }
        
        if (!String.IsNullOrEmpty(www.error)) {
            Debug.LogError("Error downloading GPUSettings from: " + address + "\n" + www.error);
            yield break;
        }

        try {
            // Any exception from parsing or casting is logged here, so Initialize still finishes.
            GetSettings(www.text);
        } catch (Exception e) {
            Debug.LogError("Invalid GPUSettings from: " + address + "\n" + e.Message);
        }
    }

    private void GetSettings(string text) {
        Hashtable settings = GPUSettings.Parse(text);
        if (settings != null) {
            // Fields are replaced one at a time, so a bad value part-way through leaves the
            // earlier ones already updated.
            unsupportedCards = MakeDictionary((Hashtable)settings["unsupportedCards"]);

            string value = (string)settings["overrideDisable"];
            // Only the exact string "1" enables a flag; any other value, including null, turns it
            // off.
            _alwaysDisableForMac = value == "1" ? true : false;

            value = (string)settings["allowGraphicsConsole"];
            _allowGraphicsConsole = value == "1" ? true : false;
            Debug.Log("Always disable for mac: " + _alwaysDisableForMac);
        } else {
            // The thrown exception is caught in DownloadSettingsFile, which logs it.
            Debug.Log("TextAsset '" + name + "' is invalid!\n\"" + text + "\"\n");
            throw new Exception("TextAsset '" + name + "' is invalid!\n\"" + text + "\"\n");
        }
    }

    /// <summary>
    /// Returns the table only when the root is an object whose unsupportedCards entry is itself an
    /// object and both flag keys exist. Anything else gives null, and an error is logged only when
    /// decoding itself fails.
    /// </summary>
    protected static Hashtable Parse(string text) {
        object doc = JSON.JsonDecode(text);

        if (doc == null || !JSON.LastDecodeSuccessful()) {
            Debug.LogError(JSON.GetLastErrorIndex() + ": " + JSON.GetLastErrorSnippet());
        } else if (doc is Hashtable) {
            var table = (Hashtable)doc;
            if (table.Contains("unsupportedCards")) {
                if (table["unsupportedCards"] is Hashtable) {
                    if (table.Contains("allowGraphicsConsole")) {
                        if (table.Contains("overrideDisable")) {                            
                            return table;
                        }
                    }
                }
            }
        }
        return null;
    }

    private Dictionary<string, string> MakeDictionary(Hashtable ht) {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        foreach (DictionaryEntry entry in ht) {
            // Every key and value must be a string or the cast throws, and the caller's catch
            // turns that into an error log.
            dict.Add((string)entry.Key, (string)entry.Value);            
        }
        return dict;
    }

    public override bool finished {
        get {
            return _finished;
        }
    }

    public static Coroutine WaitUntilReady() {
        return Coroutines.Run(Wait());
    }

    /// <summary>
    /// Polls once per frame and ends once any load has finished; nothing here resets
    /// loadingFinished, so later waits return at once.
    /// </summary>
    private static IEnumerator Wait() {
        while (!loadingFinished) {
            yield return null;
        }        
    }
}
