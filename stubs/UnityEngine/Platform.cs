// Stand-in for the Unity engine (UnityEngine), device and runtime: Application, PlayerPrefs, Screen, Input, Time, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum AudioType
    {
        MPEG = 13
    }

    public enum PlayMode
    {
        StopAll = 4
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>
    /// The app as an Android player, its data under UNITY_PERSISTENT_DATA_PATH.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always Android in this stub, whereas Unity reports the platform the player actually
            // runs on.
            get { return RuntimePlatform.Android; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>
        /// UNITY_PERSISTENT_DATA_PATH, or ~/.callavio-data; created when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                // The folder is read from the environment on every call. Unity instead gives a
                // fixed folder for each app and platform.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".callavio-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>
    /// Values kept across runs in playerprefs.json under persistentDataPath, written on every set.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (path != file)
                {
                    file = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string _key)
        {
            return Values.ContainsKey(_key);
        }

        public static string GetString(string _key, string _defaultValue = "")
        {
            string value;
            return Values.TryGetValue(_key, out value) ? value : _defaultValue;
        }

        public static int GetInt(string _key, int _defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(_key, null), out value) ? value : _defaultValue;
        }

        public static void SetString(string _key, string _value)
        {
            Values[_key] = _value;
            // This stub writes the whole file on every set. Unity keeps changes in memory and
            // writes them on Save or when the application quits.
            Save();
        }

        public static void SetInt(string _key, int _value)
        {
            SetString(_key, _value.ToString());
        }

        public static void Save()
        {
            string text = JsonSerializer.Serialize(Values);
            File.WriteAllText(file, text);
        }
    }

    /// <summary>
    /// A 640 x 960 portrait screen that turns when the orientation is set.
    /// </summary>
    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static int width
        {
            // Fixed sizes of 640 by 960, swapped for any orientation other than Portrait. Unity
            // reports the device's real resolution.
            get { return orientation == ScreenOrientation.Portrait ? 640 : 960; }
        }

        public static int height
        {
            get { return orientation == ScreenOrientation.Portrait ? 960 : 640; }
        }
    }

    /// <summary>
    /// Keys the host pressed before the current frame.
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode _key)
        {
            return down.Contains(_key);
        }
    }

    /// <summary>
    /// Game time, advanced by the host's frames.
    /// </summary>
    public static class Time
    {
        internal static int frameCount;

        public static float deltaTime { get; internal set; }

        internal static float time;
    }

    /// <summary>
    /// Writes to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogWarning(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogError(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogException(Exception _exception)
        {
            Console.WriteLine(_exception);
        }
    }
}
