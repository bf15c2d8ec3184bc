// Stand-in for the Unity engine (not the real engine): application, time, input, screen, log,
// PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel = -1;
        public static string loadedLevelName;

        // The level is loaded at the end of the frame.
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        /// <summary>
        /// Only prints the address; unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Browser] opens " + url); }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
        public static float fixedDeltaTime = Engine.FrameTime;
    }

    public static class Input
    {
        internal static bool down;
        /// <summary>
        /// Only button 0 can ever report a press, while Unity reports the other buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
    }

    public static class Screen
    {
        public const int width = 720, height = 1280;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// Kept in the file that the environment variable PLAYERPREFS_FILE names (PlayerPrefs.txt in
    /// the working folder by default), so the values survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t', 3);
                        values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2]) : (object)parts[2];
                    }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteAll() { values = new Dictionary<string, object>(); Save(); }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add((pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // Reads Resources/<path>.txt beside the program.
        public static T Load<T>(string path) where T : Object
        {
            // Only a text file can load, as a TextAsset; asking for any other type gives null
            // here, while Unity loads assets of every kind.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } as T : null;
        }
    }
}
