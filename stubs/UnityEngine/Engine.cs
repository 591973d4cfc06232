// Stand-in for the Unity engine (UnityEngine): time, input, screen, the application (data folder,
// scene loading, quit, URLs, system language), PlayerPrefs kept in a file, Resources and Debug.
// Not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Frames run at a fixed 60 a second.</summary>
        public static float deltaTime => 1f / 60f;
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>Time since the game started; unlike timeSinceLevelLoad, a scene load doesn't restart it.</summary>
        public static float time { get; private set; }
        internal static void Advance() { timeSinceLevelLoad += deltaTime; time += deltaTime; }
        internal static void Reset() => timeSinceLevelLoad = time = 0;
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static int touchCount => 0;
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];

        /// <summary>Host side: a button goes down or up; the next frame sees it.</summary>
        public static void SetButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            (pressed ? down : up)[button] = true;
        }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(held, 0, 3);
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>The GUI event of the current OnGUI call; its mouse y runs down from the top.</summary>
    public class Event
    {
        public static Event current;
        public Vector2 mousePosition;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 800;
    }

    public enum SystemLanguage { English, Russian, Unknown }

    public static class Application
    {
        static string setting, path;

        /// <summary>From UNITY_PERSISTENT_DATA_PATH, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var now = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (path == null || now != setting)
                {
                    setting = now;
                    path = string.IsNullOrEmpty(now)
                        ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "castle-defence")
                        : now;
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>From UNITY_SYSTEM_LANGUAGE (a SystemLanguage name), English when unset.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var name = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                if (string.IsNullOrEmpty(name)) return SystemLanguage.English;
                return Enum.TryParse(name, true, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        /// <summary>The scene is swapped at the end of the frame.</summary>
        public static void LoadLevel(string name) => Host.RequestScene(name);

        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>Kept in the file playerprefs.txt in persistentDataPath, written by Save.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                var file = FilePath;
                if (loadedFrom != file)
                {
                    loadedFrom = file;
                    values.Clear();
                    if (File.Exists(file))
                        foreach (var line in File.ReadAllLines(file))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        // Values keep their type as a prefix letter: i (int), f (float), s (string).
        static string Get(string key, char type) => Values.TryGetValue(key, out var v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        /// <summary>A prefab the host registered, else a TextAsset from Resources/PATH.txt beside the program.</summary>
        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out var o)) return o;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class GUIStyle { }

    /// <summary>Draws nothing: there is no renderer.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
