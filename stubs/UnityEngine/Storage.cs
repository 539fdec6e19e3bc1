// Stand-in for Unity's Resources, PlayerPrefs, Application and Debug (no Unity here): prefabs registered by the scene
// stand-in, blank assets named after their path, text files under the output's Resources/, PlayerPrefs in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23,
        Russian = 30, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> s_Blanks = new Dictionary<(string, Type), Object>();

        // Not Unity's: keeps a prefab for Load. It moves under an inactive hidden root, so it never wakes or runs;
        // components added to it after registering don't wake either (register first, then build it).
        public static void Register(string path, GameObject prefab)
        {
            prefab.transform.SetParent(Engine.PrefabRoot.transform, false);
            s_Prefabs[path] = prefab;
        }

        // A registered prefab; a TextAsset from Resources/<path>.json (the game's one text file); else a blank asset of the
        // type (GameObject, Sprite, AudioClip), named after the path's last part, the same one each time.
        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(TextAsset))
                return (T)(Object)new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")));
            if (type == typeof(GameObject) && s_Prefabs.TryGetValue(path, out GameObject prefab)) return (T)(Object)prefab;
            if (s_Blanks.TryGetValue((path, type), out Object blank)) return (T)blank;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(Engine.PrefabRoot.transform, false);
                blank = go;
            }
            else
            {
                blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
            }
            return (T)(s_Blanks[(path, type)] = blank);
        }
    }

    // Kept in <Application.persistentDataPath>/PlayerPrefs.json, read on first use (again after Host.Reset); each Set
    // writes the file.
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store S => s_Store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();

        internal static void Reload() { s_Store = null; }

        public static int GetInt(string key, int defaultValue = 0) => S.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.Strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Remove(key); S.Ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); S.Strings[key] = value ?? ""; Save(); }

        static void Remove(string key) { S.Ints.Remove(key); S.Strings.Remove(key); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
        }
    }

    public static class Application
    {
        static string s_DataPath;

        // The machine's language (its two-letter culture name) where the game offers it, else English; tests may set it.
        public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "zh" => SystemLanguage.Chinese, "fr" => SystemLanguage.French, "ja" => SystemLanguage.Japanese,
            "de" => SystemLanguage.German, "ko" => SystemLanguage.Korean, "nl" => SystemLanguage.Dutch,
            "ar" => SystemLanguage.Arabic, "ru" => SystemLanguage.Russian, _ => SystemLanguage.English
        };

        // Settable here (tests use their own folder); default: env IDLEFACTORY_DATA, else LocalApplicationData/IdleFactory.
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath != null) return s_DataPath;
                string env = Environment.GetEnvironmentVariable("IDLEFACTORY_DATA");
                if (!string.IsNullOrEmpty(env)) return env;
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(string.IsNullOrEmpty(local) ? Path.GetTempPath() : local, "IdleFactory");
            }
            set { s_DataPath = value; }
        }

        // No browser here: the address is recorded in Services.ServiceLog.
        public static void OpenURL(string url) { Services.ServiceLog.Record("OpenURL " + url); }
    }

    // To stderr.
    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }
}
