// Stand-in for Unity's runtime services: Time, Input, Screen, Application, SystemInfo, Debug,
// PlayerPrefs, Resources, QualitySettings. Their state is set by the host (example/, tests).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame reports the same fixed step, and fixedTime equals time; Unity gives the
        /// measured frame time and the time of the last FixedUpdate.
        /// </summary>
        public static float deltaTime { get { return PlayerLoop.Step; } }
        public static float smoothDeltaTime { get { return PlayerLoop.Step; } }
        public static float fixedTime { get { return time; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly Dictionary<int, Touch> pendingTouches = new Dictionary<int, Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; set; }
        /// <summary>The project's input settings: the named buttons that GetButtonDown knows.</summary>
        public static readonly HashSet<string> buttonNames = new HashSet<string>();

        public static bool GetMouseButton(int b) { return held[b]; }
        public static bool GetMouseButtonDown(int b) { return down[b]; }
        public static bool GetMouseButtonUp(int b) { return up[b]; }
        /// <summary>
        /// keysHeld is cleared in EndFrame, so GetKey is true only in the frame of PressKey, while
        /// Unity keeps a key true for as long as it is down; GetKeyDown(Mouse0) also ignores the
        /// mouse, though Unity reports it.
        /// </summary>
        public static bool GetKey(KeyCode k) { return keysHeld.Contains(k) || (k == KeyCode.Mouse0 && held[0]); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetButtonDown(string name)
        {
            if (!buttonNames.Contains(name)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return buttonsDown.Contains(name);
        }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        // ---- host side: what happens in the next frame ----
        /// <summary>The mouse at a point in Unity's screen coordinates (origin bottom left).</summary>
        public static void MoveMouse(Vector3 position) { mousePosition = position; }
        public static void PressMouse(int button) { held[button] = true; down[button] = true; }
        public static void ReleaseMouse(int button) { held[button] = false; up[button] = true; }
        public static void PressKey(KeyCode key) { keysHeld.Add(key); keysDown.Add(key); }
        public static void PressButton(string name) { buttonsDown.Add(name); }
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            Touch last = touchList.Find(t => t.fingerId == fingerId);
            bool known = touchList.Exists(t => t.fingerId == fingerId);
            pendingTouches[fingerId] = new Touch
            {
                fingerId = fingerId, phase = phase, position = position, deltaTime = PlayerLoop.Step,
                deltaPosition = known ? position - last.position : Vector2.zero
            };
        }
        /// <summary>The mouse event that this frame's touches and clicks give the GUI, if any.</summary>
        internal static EventType mouseEvent = EventType.Ignore;

        internal static void BeginFrame()
        {
            foreach (Touch t in pendingTouches.Values)
            {
                int i = touchList.FindIndex(x => x.fingerId == t.fingerId);
                if (i >= 0) touchList[i] = t; else touchList.Add(t);
            }
            pendingTouches.Clear();
            touchList.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
            if (down[0]) mouseEvent = EventType.MouseDown;
            else if (up[0]) mouseEvent = EventType.MouseUp;
            else if (held[0] && mousePosition != lastMouse) mouseEvent = EventType.MouseDrag;
            else if (touchList.Count > 0)
            {
                Touch t = touchList[0];
                mouseEvent = t.phase == TouchPhase.Began ? EventType.MouseDown : t.phase == TouchPhase.Moved ? EventType.MouseDrag
                    : t.phase == TouchPhase.Ended ? EventType.MouseUp : EventType.Ignore;
                if (mouseEvent != EventType.Ignore) mousePosition = t.position;
            }
        }

        static Vector3 lastMouse;

        internal static void EndFrame()
        {
            lastMouse = mousePosition;
            for (int i = 0; i < 3; i++) { down[i] = false; up[i] = false; }
            keysHeld.Clear(); keysDown.Clear(); buttonsDown.Clear();
            mouseEvent = EventType.Ignore;
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }

        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            touchList.Clear(); pendingTouches.Clear(); buttonNames.Clear();
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public struct Resolution { public int width; public int height; }

    public static class Screen
    {
        static ScreenOrientation _orientation = ScreenOrientation.Portrait;
        static bool turnPending;
        public static int width { get; private set; }
        public static int height { get; private set; }
        /// <summary>
        /// A fixed 96, where Unity reports the device's own value.
        /// </summary>
        public static float dpi { get { return 96; } }
        public static int sleepTimeout = -1;
        public static bool lockCursor { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        public static ScreenOrientation orientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                if ((value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight) && height > width) turnPending = true;
            }
        }
        /// <summary>
        /// The fullscreen flag is ignored and the size changes at once; Unity applies the change at
        /// the end of the frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }

        /// <summary>Host side: the size of the window or the phone's screen.</summary>
        public static void SetSize(int w, int h, ScreenOrientation o) { width = w; height = h; _orientation = o; turnPending = false; }

        internal static void BeginFrame()
        {
            if (!turnPending) return;
            turnPending = false;
            int w = width; width = height; height = w;
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { English, Russian, German, French, Spanish, Italian, Chinese, Unknown }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        public static string unityVersion { get { return "4.7.2f1 (engine stand-in)"; } }
        public static string dataPath { get { return Environment.CurrentDirectory; } }
        /// <summary>
        /// Both point at the system temp folder, not a per-application folder as in Unity.
        /// </summary>
        public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
        public static string temporaryCachePath { get { return System.IO.Path.GetTempPath(); } }
        public static string streamingAssetsPath { get { return System.IO.Path.Combine(dataPath, "StreamingAssets"); } }
        public static bool runInBackground = false;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int levelCount { get { return 1; } }
        /// <summary>Host side: Quit was asked.</summary>
        public static bool quitRequested;
        /// <summary>
        /// Only sets quitRequested, so unlike Unity the process keeps running.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        /// <summary>
        /// The graphics values are fixed zeros, false or "none", and deviceUniqueIdentifier gives
        /// the machine name rather than Unity's device id.
        /// </summary>
        public static int graphicsMemorySize { get { return 0; } }
        public static string graphicsDeviceName { get { return "none (engine stand-in)"; } }
        public static string graphicsDeviceVendor { get { return "none"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static int graphicsDeviceVendorID { get { return 0; } }
        public static string graphicsDeviceVersion { get { return "none"; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static int graphicsPixelFillrate { get { return 0; } }
        public static bool supportsShadows { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsImageEffects { get { return false; } }
        public static int supportedRenderTargetCount { get { return 0; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static bool supportsAccelerometer { get { return false; } }
        public static bool supportsGyroscope { get { return false; } }
        public static bool supportsLocationService { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so values are lost when the process ends, where Unity writes them
        /// to disk.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds only objects the host has put in Scene.resources; nothing is read from a Resources
        /// folder.
        /// </summary>
        public static Object Load(string path) { Object o; return Scene.resources.TryGetValue(path, out o) ? o : null; }
    }

    public static class QualitySettings
    {
        internal static int level;
        internal static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }
}
