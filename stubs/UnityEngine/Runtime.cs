// Engine stand-in (Unity 4.x): Application (levels, data folders), PlayerPrefs kept in a file, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        static readonly string root = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");

        public static string persistentDataPath { get; private set; }
        public static string streamingAssetsPath { get; private set; }
        public static string temporaryCachePath { get; private set; }
        public static string dataPath { get; private set; }
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// In this stub this is fixed to a local-area connection, whereas Unity reports the
        /// device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        static Application() { SetFolders(null, null, null, null); }

        internal static void SetFolders(string persistent, string streaming, string cache, string data)
        {
            persistentDataPath = Folder(persistent ?? Path.Combine(root, "persistent"));
            streamingAssetsPath = Folder(streaming ?? Path.Combine(root, "StreamingAssets"));
            temporaryCachePath = Folder(cache ?? Path.Combine(root, "cache"));
            dataPath = Folder(data ?? Path.Combine(root, "data"));
            PlayerPrefs.Forget();
        }
        static string Folder(string path) { Directory.CreateDirectory(path); return Path.GetFullPath(path); }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.scenes.Count) Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
            else Engine.pendingLevel = index;
        }
        public static void LoadLevel(string name)
        {
            int index = Engine.scenes.FindIndex(s => s.Key == name);
            if (index < 0) Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            else Engine.pendingLevel = index;
        }
        /// <summary>
        /// In this stub the address is only printed to the console, whereas Unity opens it in the
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
                return prefs;
            }
        }
        internal static void Forget() { prefs = null; }

        static string Get(string key, char kind) { return Prefs.TryGetValue(key, out string v) && v[0] == kind ? v.Substring(2) : null; }
        /// <summary>
        /// In this stub every set writes the whole file at once, whereas Unity keeps changes in
        /// memory and writes them on Save or when the application quits.
        /// </summary>
        static void Set(string key, char kind, string value) { Prefs[key] = kind + ":" + value; Save(); }

        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs)); }
    }

    public static class SystemInfo
    {
        // A stable id for this machine's data folder, made once and kept in a file there.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path).Trim();
            }
        }
    }
}
