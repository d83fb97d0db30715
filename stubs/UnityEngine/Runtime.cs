// Stand-in for the Unity engine (not Unity's code): time, input, application, log, screen and GUI.
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // Every frame is one fixed step of 0.02 s.
        public static float deltaTime { get { return 0.02f; } }
    }

    public enum KeyCode { A, D, X, Z, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    // Keys are the ones the host holds, by Unity's names ("a", "escape", "right").
    public static class Input
    {
        static string Name(KeyCode key) { return key.ToString().ToLowerInvariant().Replace("arrow", ""); }
        public static bool GetKey(string key) { return Host.keysHeld.Contains(key); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyUp(string key) { return Host.keysReleased.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }

        public static float GetAxis(string axisName)
        {
            string plus = axisName == "Horizontal" ? "right" : "up", minus = axisName == "Horizontal" ? "left" : "down";
            return (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void Quit() { Host.quit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.log(message?.ToString()); }
        public static void LogError(object message) { Host.log("Error: " + message); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum TextAnchor { LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    // Labels drawn this frame are kept for the host to read.
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Host.guiLabels.Add(text); }
    }
}
