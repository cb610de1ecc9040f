// Stand-in for UnityEngine.Application, QualitySettings and PlayerPrefs (kept in a file under persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        /// <summary>The environment variable that points the save folder elsewhere (the start and each test set it).</summary>
        public const string DataPathVariable = "GAME_PERSISTENT_DATA_PATH";

        /// <summary>
        /// Unlike Unity, whose save folder is fixed for the platform and product, this stub takes
        /// the folder from the environment variable and otherwise uses a folder under the system
        /// temp directory, creating it on every read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "GamePersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static int targetFrameRate = -1;
        /// <summary>
        /// These values are fixed in this stub: Unity reports the real editor state, platform,
        /// version, identifier, product name and system language.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.game"; } }
        public static string productName { get { return "Game"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static bool runInBackground;

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        /// <summary>This device's advertising identifier, made once a run; tracking is allowed.</summary>
        static readonly string advertisingIdentifier = Guid.NewGuid().ToString();

        /// <summary>Answers at once with this device's advertising identifier.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { delegateMethod(advertisingIdentifier, true, ""); return true; }

        /// <summary>Every address the game asked the system to open, oldest first; nothing opens here, so a run reads them from this list. A fresh world starts with none.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        static Application() { Host.StaticResets += openedURLs.Clear; Host.StaticResets += () => quitRequested = false; }

        public static void OpenURL(string url) { openedURLs.Add(url); }

        /// <summary>Whether the game asked to quit; nothing ends here, so a run reads it from this flag. A fresh world has not quit.</summary>
        public static bool quitRequested;

        public static void Quit() { quitRequested = true; }
    }

    public enum SystemLanguage { English = 10, Unknown = 43 }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        /// <summary>
        /// The values are read again from disk whenever persistentDataPath points somewhere new, so
        /// changing the environment variable switches to another store; Unity keeps one store for
        /// the app.
        /// </summary>
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
                    loadedFrom = path;
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }

        /// <summary>
        /// Unity writes PlayerPrefs to disk only on Save or on quit, but this stub rewrites the
        /// whole JSON file on every set and every DeleteKey or DeleteAll.
        /// </summary>
        static void Put(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Put(key, (long)value); }
        public static void SetFloat(string key, float value) { Put(key, (double)value); }
        public static void SetString(string key, string value) { Put(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && (v is double || v is long) ? Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}
