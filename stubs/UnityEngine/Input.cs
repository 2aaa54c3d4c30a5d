// Stand-in for the Unity engine's input, screen, cursor, application, logging, prefs and immediate
// GUI (UnityEngine). Host side: Input.SetAxis and Input.SetKey press buttons and keys; GUI.labels
// holds the labels of the last frame. Written from what src/ calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, A, B, D, S, V, W, Return, UpArrow, DownArrow, RightArrow, LeftArrow,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9 }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>(), lastAxes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();

        // Host side: a button is an axis at 0 or 1.
        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }

        /// <summary>
        /// An unset name reads as 0 here, while Unity throws for a button or axis not defined in
        /// its input settings.
        /// </summary>
        static float Read(Dictionary<string, float> from, string name) { return from.TryGetValue(name, out float v) ? v : 0; }

        /// <summary>
        /// Returns the set value at once, while Unity's GetAxis smooths keyboard input toward it
        /// over several frames (GetAxisRaw does not).
        /// </summary>
        public static float GetAxis(string axisName) { return Read(axes, axisName); }
        public static float GetAxisRaw(string axisName) { return Read(axes, axisName); }
        public static bool GetButton(string buttonName) { return Read(axes, buttonName) != 0; }
        public static bool GetButtonDown(string buttonName) { return Read(axes, buttonName) != 0 && Read(lastAxes, buttonName) == 0; }
        public static bool GetButtonUp(string buttonName) { return Read(axes, buttonName) == 0 && Read(lastAxes, buttonName) != 0; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        // Buttons and axes come from keys too, so any of them held counts as a key.
        public static bool anyKey { get { return keys.Count > 0 || axes.Values.Any(v => v != 0); } }
        public static bool anyKeyDown { get { return keys.Except(lastKeys).Any() || axes.Keys.Any(GetButtonDown); } }

        internal static void EndFrame()
        {
            lastAxes.Clear();
            foreach (var pair in axes) lastAxes[pair.Key] = pair.Value;
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
        }

        internal static void Clear()
        {
            axes.Clear();
            keys.Clear();
            EndFrame();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, while Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        // Host side: whether quitting was asked.
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, while Unity's PlayerPrefs are saved to disk and survive between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static void DeleteAll() { ints.Clear(); }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        // Host side: the text of the labels drawn in the last frame.
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
