// Stand-in for the Unity engine's runtime services: time, the application, logging, maths,
// PlayerPrefs kept in a file, Resources read from files and screenshots written as blank PNGs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();

        // Game time: the host advances it each frame.
        public static float time { get; set; }
        public static float deltaTime { get; set; }
        public static float realtimeSinceStartup => (float)Clock.Elapsed.TotalSeconds;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        // The project's settings: the host fills them from its own assembly.
        public static string companyName { get; set; } = "";
        public static string version { get; set; } = "";
        /// <summary>
        /// Unity's dataPath points into the game's data folder; here it is the program's own
        /// folder, with any trailing separator removed.
        /// </summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        public static bool IsQuitRequested { get; set; }

        // No browser here: the address is printed.
        public static void OpenURL(string url) { Console.WriteLine("Opened URL: " + url); }

        /// <summary>
        /// Unlike Unity, which closes the player, this only sets IsQuitRequested for the host to
        /// read.
        /// </summary>
        public static void Quit() { IsQuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        // The maximum is excluded, as in the engine's integer overload.
        public static int Range(int minInclusive, int maxExclusive) => Generator.Next(minInclusive, maxExclusive);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1f);

        public override string ToString() => FormattableString.Invariant($"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})");
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public Vector2 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(x * x + y * y);
                return length > 0f ? new Vector2(x / length, y / length) : new Vector2(0f, 0f);
            }
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    // Ints and strings kept in a file: PLAYERPREFS_PATH names it, else one in the user's
    // application data folder. Read on first use (again if the setting moves it), written by Save.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _loadedPath;

        private static string FilePath =>
            Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PlayerPrefs.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null || _loadedPath != FilePath)
                {
                    _loadedPath = FilePath;
                    _values = new Dictionary<string, string>();
                    if (File.Exists(_loadedPath))
                    {
                        foreach (string line in File.ReadAllLines(_loadedPath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 2) _values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
                        }
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out string value) && int.TryParse(value, out int result) ? result : defaultValue;

        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value) { Values[key] = value; }

        /// <summary>
        /// Changes reach the file only here; Unity also writes PlayerPrefs when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    public static class Resources
    {
        // One object per file in Resources/<path> beside the program, sorted by name.
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            // Each object holds only a name, taken from the file name without its extension; Unity
            // would load the asset's contents and leave out files that are not of type T.
            return Directory.GetFiles(folder)
                .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) })
                .ToArray();
        }
    }

    // Stands in for the renderer: a blank one-pixel PNG is written where it was asked for.
    public static class ScreenCapture
    {
        public static readonly byte[] BlankPng =
        {
            0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x00, 0x00, 0x00, 0x0D, 0x49, 0x48, 0x44, 0x52,
            0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x01, 0x08, 0x06, 0x00, 0x00, 0x00, 0x1F, 0x15, 0xC4,
            0x89, 0x00, 0x00, 0x00, 0x0B, 0x49, 0x44, 0x41, 0x54, 0x78, 0x9C, 0x63, 0x60, 0x00, 0x02, 0x00,
            0x00, 0x05, 0x00, 0x01, 0x7A, 0x5E, 0xAB, 0x3F, 0x00, 0x00, 0x00, 0x00, 0x49, 0x45, 0x4E, 0x44,
            0xAE, 0x42, 0x60, 0x82
        };

        public static void CaptureScreenshot(string filename, int superSize)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(folder);
            // superSize is ignored and the file is written at once; Unity captures at the end of
            // the frame, scaled by superSize.
            File.WriteAllBytes(filename, BlankPng);
            Console.WriteLine("Screenshot saved: " + filename);
        }
    }
}
