// Stand-in for the Unity engine (UnityEngine.dll): time, application, saved prefs, input, screen,
// log, the orthographic camera, GUI labels and Resources.Load of the prefab files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Returns the plain frame step with no smoothing, unlike Unity, which smooths over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances by the fixed frame step, not by wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTime += step;
            time += deltaTime;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isConsolePlatform { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isLoadingLevel { get { return Host.LevelPending; } }

        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(string name) { Host.RequestLevel(name); }

        /// <summary>
        /// Only prints; Unity ends the player here.
        /// </summary>
        public static void Quit() { Host.Print("Quit"); }
    }

    /// <summary>Kept in memory; saved to File only when the host sets one through Load.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

        /// <summary>Host side, stand-in only: the file Load read and Save writes.</summary>
        public static string File { get; private set; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { prefs[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static string GetString(string key, string defaultValue = "")
        {
            return prefs.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { prefs[key] = value; }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static void DeleteAll() { prefs.Clear(); }

        public static void Save()
        {
            if (File == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in prefs) lines.Add(p.Key + "\t" + p.Value);
            System.IO.File.WriteAllLines(File, lines);
        }

        /// <summary>Host side, stand-in only: reads the saved prefs, and saves to that file from now on.</summary>
        public static void Load(string file)
        {
            File = file;
            if (!System.IO.File.Exists(file)) return;
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }
    }

    /// <summary>State the host sets each frame; a name never set reads 0 or false.</summary>
    public static class Input
    {
        internal static Dictionary<string, float> current = new Dictionary<string, float>();
        internal static HashSet<string> down = new HashSet<string>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static float GetAxisRaw(string name) { return current.TryGetValue(name, out float v) ? v : 0f; }
        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity, which eases keyboard axes toward
        /// their target.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void ResetInputAxes()
        {
            current.Clear();
            down.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Debug
    {
        /// <summary>
        /// A null message throws here, where Unity logs "Null".
        /// </summary>
        public static void Log(object message) { Host.Print(message.ToString()); }
        public static void LogWarning(object message) { Host.Print("Warning: " + message); }
        public static void LogError(object message) { Host.Print("Error: " + message); }
    }

    /// <summary>An orthographic camera at its transform, turned by its z rotation.</summary>
    public class Camera : Behaviour
    {
        string view, shown;

        public float orthographicSize = 5f;
        public TransparencySortMode transparencySortMode;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.All(typeof(Camera)))
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 local = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, 0f);
            Vector3 turned = Turn(local, transform.rotation.eulerAngles.z);
            Vector3 p = transform.position;
            return new Vector3(p.x + turned.x, p.y + turned.y, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            Vector3 local = Turn(new Vector3(w.x - p.x, w.y - p.y, 0f), -transform.rotation.eulerAngles.z);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        // Printed once a change of size or turn has held for a frame.
        internal void Show()
        {
            string now = "size " + orthographicSize + ", turned " + transform.rotation.eulerAngles.z;
            if (now == view && now != shown) Host.Print(name + ": " + (shown = now));
            view = now;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public static class Resources
    {
        /// <summary>The prefab file Resources/path.json beside the program, else null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return System.IO.File.Exists(file) ? Prefab.Load(Path.GetFileName(path), System.IO.File.ReadAllText(file)) : null;
        }

        /// <summary>
        /// Does nothing here; Unity unloads the assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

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

    public static class GUI
    {
        static readonly Dictionary<Rect, string> shown = new Dictionary<Rect, string>();

        /// <summary>Printed when the text at that place changes.</summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (shown.TryGetValue(position, out string old) && old == text) return;
            shown[position] = text;
            Host.Print("GUI: " + text);
        }
    }
}
