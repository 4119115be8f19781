// Stand-in for Unity's static services: Time, Input, Screen, Application, PlayerPrefs, Debug, Resources, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static double scaled, real;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)scaled;
        internal static double realtime => real;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            scaled += deltaTime;
            real += seconds;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; private set; }
        public static int sleepTimeout;
        // The display this stand-in pretends to run on.
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public class YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) => until = Time.realtime + time - 1e-6;
        public override bool keepWaiting => Time.realtime < until;
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public static class Application
    {
        public static bool isLoadingLevel => Scene.loading;
        public static AsyncOperation LoadLevelAsync(string levelName) => Scene.LoadAsync(levelName);
        /// <summary>
        /// This only prints the address, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
        /// <summary>
        /// Any mode is granted at once here, whereas Unity may ask the user and can report a
        /// refusal.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true };
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the run, unlike Unity, which saves PlayerPrefs
        /// to disk so they persist between sessions.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object[]> loaded = new Dictionary<string, Object[]>();

        // Reads Assets/Resources/<path> beside the running program; each .wav becomes an AudioClip.
        public static Object[] LoadAll(string path)
        {
            if (!loaded.TryGetValue(path, out var assets))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path);
                assets = loaded[path] = !Directory.Exists(dir) ? new Object[0] : Directory.GetFiles(dir, "*.wav").OrderBy(f => f)
                    .Select(f => (Object)new AudioClip(Path.GetFileNameWithoutExtension(f), WavLength(File.ReadAllBytes(f)))).ToArray();
            }
            return assets;
        }

        static float WavLength(byte[] wav)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                if (id == "fmt ")
                    byteRate = BitConverter.ToInt32(wav, at + 16);
                else if (id == "data" && byteRate > 0)
                    return BitConverter.ToInt32(wav, at + 4) / (float)byteRate;
            }
            return 0;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}
