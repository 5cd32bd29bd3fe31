// Stand-in for the Unity engine (UnityEngine): time, input, application, screen, logging, Resources and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double s_time;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float time { get { return (float)s_time; } }

        internal static void Advance()
        {
            s_time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            s_time = 0;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        UpArrow = 273,
        RightArrow = 275,
        LeftArrow = 276
    }

    public class Gyroscope
    {
        internal Gyroscope()
        {
        }

        public bool enabled { get; set; }
        /// <summary>
        /// Settable here so the host can feed readings, while Unity's property is read-only.
        /// </summary>
        public Vector3 rotationRateUnbiased { get; set; }
    }

    /// <summary>The host holds keys with SetKey; each Step takes a snapshot, so GetKeyDown/GetKeyUp last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_frame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static Gyroscope s_gyro = new Gyroscope();

        public static Vector3 acceleration { get; set; }
        public static Gyroscope gyro { get { return s_gyro; } }

        public static bool GetKey(KeyCode key) { return s_frame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                s_held.Add(key);
            }
            else
            {
                s_held.Remove(key);
            }
        }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode key in s_held)
            {
                if (!s_frame.Contains(key))
                {
                    s_down.Add(key);
                }
            }
            foreach (KeyCode key in s_frame)
            {
                if (!s_held.Contains(key))
                {
                    s_up.Add(key);
                }
            }
            s_frame.Clear();
            s_frame.UnionWith(s_held);
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_frame.Clear();
            s_down.Clear();
            s_up.Clear();
            acceleration = Vector3.zero;
            s_gyro = new Gyroscope();
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory().Replace('\\', '/') + "/Data";
        /// <summary>
        /// Here this is the same path as dataPath; Unity gives a separate per-user folder.
        /// </summary>
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory().Replace('\\', '/') + "/Data";
        public static bool HasQuit { get; set; }

        /// <summary>
        /// Only records the request in HasQuit, while Unity's Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            HasQuit = true;
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.LinuxPlayer;
            HasQuit = false;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>Text assets from the folder Resources beside the running program.</summary>
    public static class Resources
    {
        /// <summary>
        /// Any file with a matching name becomes a TextAsset whatever its type, and the first match
        /// in ordinal order wins; Unity loads each asset as its own type.
        /// </summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            string leaf = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) == leaf)
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file));
                    asset.name = leaf;
                    return asset;
                }
            }
            return null;
        }

        /// <summary>
        /// A T other than TextAsset or its bases always gives null here, since Load only builds
        /// TextAssets.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// With IncludeFields, public properties are written and read too, and private serialized
        /// fields are not, unlike Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions s_compact = new JsonSerializerOptions { IncludeFields = true };
        static readonly JsonSerializerOptions s_pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj is null)
            {
                return string.Empty;
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_pretty : s_compact);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_compact);
        }
    }
}
