// Stand-in for UnityEngine's player services (not Unity's code): Time, Application, Screen, Input (no input),
// PlayerPrefs (in memory), Debug (to the console), SystemInfo, QualitySettings and the enums the scripts name.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public enum RuntimePlatform { IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying = true;
        public static bool isWebPlayer = false;
        public static int targetFrameRate = -1;
        public static string absoluteURL = string.Empty;
        public static string bundleIdentifier = "com.example.game";
        /// <summary>What the stand-in was asked to do that a player would do outside the game.</summary>
        public static readonly List<string> calls = new List<string>();
        public static bool quit;
        public static string loadedLevelName = string.Empty;

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void Quit() { quit = true; calls.Add("Quit"); }

        public static void CancelQuit() { quit = false; }

        public static void OpenURL(string url) { calls.Add("OpenURL " + url); }

        public static void ExternalEval(string script) { calls.Add("ExternalEval " + script); }

        public static void ExternalCall(string functionName, params object[] args) { calls.Add("ExternalCall " + functionName); }

        /// <summary>
        /// Only records the name; no scene is loaded, unlike Unity.
        /// </summary>
        public static void LoadLevel(string name) { loadedLevelName = name; }
    }

    public static class Screen
    {
        public static int width = 960, height = 640;
        public static bool fullScreen, showCursor = true;
        public static int sleepTimeout;

        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { Tab = 9, Return = 13, Escape = 27, KeypadEnter = 271 }

    public static class Input
    {
        /// <summary>
        /// Always false here, unlike Unity, which reports whether the key went down during this
        /// frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike Unity's
        /// PlayerPrefs, which keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public static class Debug
    {
        /// <summary>Every line logged, for the host and the tests to read.</summary>
        public static readonly List<string> lines = new List<string>();
        public static bool echo = true;

        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            lines.Add(line);
            if (echo) Console.WriteLine(line);
        }

        public static void Log(object message) { Write(string.Empty, message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        // 兆字节
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
    }

    public static class QualitySettings
    {
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        // nothing is drawn: the quality chosen changes nothing
        public static void SetQualityLevel(int index) { }
    }

    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string name)
        {
            int i = layers.IndexOf(name);
            // An unknown name is added as a new layer and that index is returned, unlike Unity,
            // which returns -1 for a layer that is not defined.
            if (i < 0) { layers.Add(name); i = layers.Count - 1; }
            return i;
        }
    }
}
