// Stand-in for the Unity engine (not Unity's code): Time, Debug, Application, PlayerPrefs, Screen,
// SystemInfo and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float s_time, s_unscaled, s_delta, s_unscaledDelta;
        static int s_frame;

        internal static void ResetClock() { s_time = s_unscaled = s_delta = s_unscaledDelta = 0f; s_frame = 0; timeScale = 1f; }

        internal static void Advance(float step)
        {
            s_frame++;
            s_unscaledDelta = step;
            s_unscaled += step;
            s_delta = step * timeScale;
            s_time += s_delta;
        }

        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_delta; } }
        public static float unscaledTime { get { return s_unscaled; } }
        public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
        public static int frameCount { get { return s_frame; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here, whereas Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Host.Log(Text(message)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Host.Log("Warning: " + Text(message)); }
        public static void LogError(object message) { Host.Log("Error: " + Text(message)); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to highlight that object in the
        /// Editor.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Host.ExceptionCount++; Host.Log("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, WebGLPlayer = 17
    }

    public enum NetworkReachability { ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English }

    public static class Application
    {
        internal static string s_dataPath = ".";
        internal static string s_persistentDataPath = ".";

        public static string dataPath { get { return s_dataPath; } }
        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string streamingAssetsPath { get { return s_dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Always LinuxPlayer here, whatever the machine; Unity reports the platform that is really
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Both values are fixed here: Unity gives true for isEditor inside the Editor and false
        /// for isPlaying while the Editor is not in play mode.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0.0"; } }
        public static string productName { get { return "Game"; } }
        public static string identifier { get { return "com.cydavik.game"; } }
        [Obsolete("bundleIdentifier is deprecated. Use identifier instead")]
        public static string bundleIdentifier { get { return identifier; } }
        /// <summary>A legacy build value of old Unity versions: the size of the player's data, never set here.</summary>
        [Obsolete] public static int srcValue { get { return 0; } }
        public static string unityVersion { get { return "2018.4.36f1"; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Only logs the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Host.Log("OpenURL " + url); }

        /// <summary>
        /// The process goes on running after this call; the host only sees the flag, whereas a
        /// Unity player shuts down.
        /// </summary>
        public static void Quit()
        {
            Host.Broadcast("OnApplicationQuit", null, false);
            Host.QuitRequested = true;
        }

        public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.HasScene(levelName); }
    }

    /// <summary>Kept in a file under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Reload()
        {
            s_values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in s_values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        static void Set(string key, string value) { s_values[key] = value; Save(); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return s_values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        /// <summary>
        /// Every value is stored as text, so an int written here can be read back with GetString
        /// and a numeric string with GetInt; Unity keeps each key's type and gives the default on a
        /// mismatch.
        /// </summary>
        public static int GetInt(string key, int defaultValue) { int r; return int.TryParse(GetString(key, null), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
        public static bool HasKey(string key) { return s_values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (s_values.Remove(key)) Save(); }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum DeviceOrientation { LandscapeLeft, LandscapeRight }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Size and dpi are set by the host (--screen WxH@dpi); a portrait or landscape lock turns the screen.</summary>
    public static class Screen
    {
        static int s_width = 1024, s_height = 768;
        static ScreenOrientation s_orientation = ScreenOrientation.LandscapeLeft;

        public static void SetHostScreen(int width, int height, float dpi)
        {
            s_width = width; s_height = height; Screen.dpi = dpi;
            s_orientation = width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }
        public static float dpi { get; private set; } = 132f;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static ScreenOrientation orientation
        {
            get { return s_orientation; }
            set
            {
                s_orientation = value;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if ((portrait && s_width > s_height) || (landscape && s_height > s_width))
                {
                    int w = s_width; s_width = s_height; s_height = w;
                }
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Settable here with fixed defaults; in Unity both memory sizes are read-only and come
        /// from the device.
        /// </summary>
        public static int systemMemorySize { get; set; } = 4096;
        public static int graphicsMemorySize { get; set; } = 1024;
        public static int maxTextureSize { get { return 8192; } }
    }

    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBase : Attribute { }
    /// <summary>
    /// The tooltip text is dropped; Unity keeps it in the attribute's tooltip field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type constructor exists here; Unity also takes two or three types in one
        /// attribute.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is dropped; Unity keeps it in the attribute's oldName property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
