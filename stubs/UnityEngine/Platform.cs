// Stand-in for the Unity 4 engine (UnityEngine): saved settings, input, screen, time, the
// application, the log and the immediate-mode GUI. The start feeds input, screen and time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Settings kept in a file, so they survive a restart. PLAYERPREFS_FILE names the file; the
    /// default is playerprefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string path
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
        }

        private static Dictionary<string, string> values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(v => v.Split('\t')).Where(v => v.Length == 2).ToDictionary(v => v[0], v => v[1])
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        /// <summary>
        /// Values are kept as untyped text, so GetInt or GetFloat reads a key set by another setter
        /// whenever its text parses, whereas Unity keeps the type and returns the default.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key)
        {
            int result;
            return HasKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static float GetFloat(string key)
        {
            float result;
            return HasKey(key) && float.TryParse(values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
        }

        public static string GetString(string key)
        {
            return HasKey(key) ? values[key] : "";
        }

        public static void Save()
        {
            File.WriteAllLines(path, values.Select(v => v.Key + "\t" + v.Value));
        }
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// Input as the start feeds it: the mouse, keys and buttons down this frame, axes, tilt.
    /// </summary>
    public static class Input
    {
        internal static bool mouseButtonDown;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }

        /// <summary>
        /// Only button 0 can ever read as down in this stub; Unity reports the other mouse buttons
        /// too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis the stub was not fed gives 0, whereas Unity throws for an axis that is not
            // set up.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    public static class Screen
    {
        private static int _width = 768;
        private static int _height = 1280;

        public static int width { get { return _width; } internal set { _width = value; } }
        public static int height { get { return _height; } internal set { _height = value; } }
    }

    public static class Time
    {
        /// <summary>
        /// This fixed step holds unless the start sets another, unlike Unity, which measures each
        /// frame.
        /// </summary>
        private static float _deltaTime = 0.02f;

        public static float deltaTime { get { return _deltaTime; } internal set { _deltaTime = value; } }
    }

    public enum LogType
    {
        Error,
        Log
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback _logCallback;
        internal static List<string> opened = new List<string>();

        /// <summary>
        /// Prints and keeps the address; nothing is opened on this machine.
        /// </summary>
        public static void OpenURL(string url)
        {
            opened.Add(url);
            Console.WriteLine("open: {0}", url);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            _logCallback = handler;
        }

        internal static void log(string message, LogType type)
        {
            Console.WriteLine(type == LogType.Error ? "error: {0}" : "log: {0}", message);
            if (_logCallback != null)
            {
                // The stack trace is always empty here; Unity passes the trace it captured.
                _logCallback(message, "", type);
            }
        }
    }

    public static class Debug
    {
        public static void LogError(object message) { Application.log(Convert.ToString(message), LogType.Error); }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        LowerLeft,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
            normal = new GUIStyleState();
        }

        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; private set; }
    }

    /// <summary>
    /// Immediate-mode GUI: what is drawn in a frame is kept as lines, so the start can show it.
    /// </summary>
    public static class GUI
    {
        private static Color _color = Color.white;
        internal static List<string> drawn = new List<string>();

        public static Color color { get { return _color; } set { _color = value; } }

        public static void DrawTexture(Rect position, Texture image)
        {
            drawn.Add(string.Format("texture {0} at {1} {2}", image == null ? "(none)" : image.name, position, color));
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawn.Add(string.Format("label {0} \"{1}\"", style.alignment, text.Replace("\r\n", " | ")));
        }
    }
}
