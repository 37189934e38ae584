// Stand-in for the Unity engine (UnityEngine): time, input, saved preferences, resources,
// application and the social platform (sign-in and leaderboard), plain and printing what they do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1 / 60f;
        public static float smoothDeltaTime => deltaTime;
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    /// <summary>
    /// One pointer and its left button. The host sets them before each frame; a held press is also
    /// the first touch, as on a phone.
    /// </summary>
    public static class Input
    {
        static bool held, wasHeld;
        static Vector3 lastPosition;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Where the pointer is (screen pixels) and whether the button is down, for the next frame.</summary>
        public static void Set(Vector3 screenPosition, bool buttonHeld)
        {
            mousePosition = screenPosition;
            held = buttonHeld;
        }

        /// <summary>A key pressed in the next frame.</summary>
        public static void Press(KeyCode key) => keys.Add(key);

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static int touchCount => held || wasHeld ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            Vector2 delta = mousePosition - lastPosition;
            TouchPhase phase = !wasHeld ? TouchPhase.Began : !held ? TouchPhase.Ended
                : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { phase = phase, position = mousePosition, deltaPosition = wasHeld ? delta : Vector2.zero };
        }

        internal static void EndFrame()
        {
            wasHeld = held;
            lastPosition = mousePosition;
            keys.Clear();
        }

        internal static void Reset()
        {
            held = wasHeld = false;
            mousePosition = lastPosition = Vector3.zero;
            keys.Clear();
        }
    }

    /// <summary>
    /// Saved settings. Save writes them to a plain file, a line each (kind, key, value, split by
    /// tabs), read back on the next start. The file is PlayerPrefs.txt in the current folder unless
    /// the environment variable PLAYERPREFS or FilePath names another.
    /// </summary>
    public static class PlayerPrefs
    {
        static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        /// <summary>Setting it reads that file afresh.</summary>
        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, object> Values => values ??= Read();

        static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            if (File.Exists(path))
                foreach (string[] parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    read[parts[1]] = parts[0] == "int" ? int.Parse(parts[2]) : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
            return read;
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save() => File.WriteAllLines(path, Values.Select(p =>
            (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }

    /// <summary>The game's data: the Resources folder beside the game's assembly.</summary>
    public static class Resources
    {
        static string File(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");

        /// <summary>Reads Resources/path.txt as a text asset; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object =>
            System.IO.File.Exists(File(path)) ? (T)(Object)new TextAsset { name = Path.GetFileName(path), text = System.IO.File.ReadAllText(File(path)) } : null;

        /// <summary>A sliced sheet: one blank sprite for each name listed a line in Resources/path.txt.</summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            System.IO.File.Exists(File(path)) ? System.IO.File.ReadAllLines(File(path)).Select(n => (T)(Object)new Sprite { name = n }).ToArray() : new T[0];
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends its run.</summary>
        public static bool quitRequested { get; internal set; }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => quitRequested = true;
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine($"ReportScore {score} {board}");
            callback(true);
        }

        public static void ReportProgress(string achievement, double progress, Action<bool> callback)
        {
            Console.WriteLine($"ReportProgress {achievement} {progress.ToString(CultureInfo.InvariantCulture)}");
            callback(true);
        }

        public static void ShowLeaderboardUI() => Console.WriteLine("ShowLeaderboardUI");
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The signed-in player: sign-in always succeeds here.</summary>
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) => callback(true);
    }
}
