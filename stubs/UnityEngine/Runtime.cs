// Stand-in for Unity's runtime services: Time, Input (fed by the host), Screen, SystemInfo,
// Application (scene loading through the host's builders), PlayerPrefs (in memory, kept across
// scene loads and relaunches in one process), Debug (printed), Resources (the Resources folder
// beside the program), WWW (answered by the house-ad server stand-in, there is no network here),
// AsyncOperation, Social (keeps what is reported) and the editor attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape, Return, Space }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary>The input that the host feeds before each frame; presses last one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        /// <summary>
        /// Only button 0 is tracked, so Unity's other mouse buttons always read false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static void PressMouse() { mouseDown = true; mouseHeld = true; }
        public static void ReleaseMouse() { mouseUp = true; mouseHeld = false; }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>A touch that began or moved stays, stationary; one that ended is gone.</summary>
        internal static void EndFrame()
        {
            mouseDown = false;
            mouseUp = false;
            keysDown.Clear();
            List<Touch> staying = new List<Touch>();
            foreach (Touch touch in touches)
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) continue;
                Touch stationary = touch;
                stationary.phase = TouchPhase.Stationary;
                staying.Add(stationary);
            }
            touches = staying.ToArray();
        }

        internal static void Clear()
        {
            EndFrame();
            mouseHeld = false;
            axes.Clear();
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 whatever the display, while Unity reports the real
        /// screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
    }

    public static class Application
    {
        /// <summary>The URLs opened, kept for the host.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static int loadedLevel { get; internal set; }
        public static int levelCount { get { return Engine.SceneCount; } }
        /// <summary>
        /// This is always false, unlike Unity, which gives true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>Loads scene index at the end of this frame, destroying what DontDestroyOnLoad did not keep.</summary>
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            int index = Engine.SceneIndex(levelName);
            // The scene loads at once, inside this call, and the returned operation is already
            // done, while Unity loads it over later frames.
            if (index >= 0) Engine.LoadNow(index, true);
            else Debug.LogError("Level '" + levelName + "' couldn't be loaded");
            return new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Engine.Say("url opened: " + url);
        }

        public static void Quit()
        {
            QuitRequested = true;
            Engine.Say("quit");
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Say("log: " + message); }
        public static void LogWarning(object message) { Engine.Say("warning: " + message); }
        public static void LogError(object message) { Engine.Say("error: " + message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/ beside the program; the name matches with or without its extension.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
                // A path that keeps its extension also matches, and every file comes back as a
                // TextAsset holding its text, whatever its kind. Unity matches names without the
                // extension and gives the imported asset type.
                if (relative == path || Path.ChangeExtension(relative, null) == path)
                    return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    /// <summary>A web request. No network here: the house-ad server stand-in answers it.</summary>
    public class WWW : YieldInstruction
    {
        public WWW(string url)
        {
            this.url = url;
            text = HouseAdServer.Answer(url);
            if (text == null) { error = "Could not resolve host"; text = string.Empty; }
        }

        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        /// <summary>The answer's image is a blank placeholder of the texture's size.</summary>
        public void LoadImageIntoTexture(Texture2D texture) { texture.name = url; }
    }

    /// <summary>Stand-in for the game service: keeps and prints what is reported.</summary>
    public static class Social
    {
        public static readonly List<string> Reported = new List<string>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Report("achievement " + achievementID + " " + progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Report("score " + score + " to " + board, callback);
        }

        private static void Report(string what, Action<bool> callback)
        {
            Reported.Add(what);
            Engine.Say("social: " + what);
            // The callback runs at once, inside this call, and always with true.
            if (callback != null) callback(true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
