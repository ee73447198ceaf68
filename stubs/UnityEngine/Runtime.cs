// Stand-in for Unity's runtime services (Time, Screen, Input, KeyCode, PlayerPrefs, Debug,
// Resources, Application, RuntimePlatform, the yield instructions, HideInInspector, Social). Input
// and the PlayerPrefs file are set by the host through Engine. It is not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Device state is fixed or fed by the host here: time moves only as the host runs frames,
    /// input comes only from the host, and preferences live in a dictionary.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }

        public static int frameCount => Engine.frame;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1280;

        public static int height => 720;
    }

    public enum KeyCode
    {
        N
    }

    public static class Input
    {
        internal static bool mouseHeld;
        internal static Vector3 mouse, tilt;
        internal static KeyCode? keyUp, pendingKeyUp;

        public static Vector3 mousePosition => mouse;

        public static Vector3 acceleration => tilt;

        /// <summary>
        /// Only button 0 can read as held; Unity also reports other buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;

        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    /// <summary>
    /// Kept in memory and, where the host names a file, in that file: one "i" or "s", key and value
    /// a line, tab-separated.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
            }
        }

        internal static void Load(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
            {
                values[f[1]] = f[0] == "i" ? int.Parse(f[2]) : f[2];
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("ERROR: " + message);
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.assets.TryGetValue(path, out Object asset) ? asset : null;

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        public static int loadedLevel => SceneManager.loaded;

        /// <summary>
        /// Always LinuxPlayer, whereas Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static void LoadLevel(int index) => SceneManager.LoadScene(index);

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);

        /// <summary>
        /// No browser: the address is logged.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// No sign-in service: the local platform only logs.
    /// </summary>
    public static class Social
    {
        static readonly SocialPlatforms.Local active = new SocialPlatforms.Local();

        public static void ShowLeaderboardUI() => active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class Local
    {
        public void ShowLeaderboardUI() => Debug.Log("Leaderboard: no social platform is signed in");
    }
}
