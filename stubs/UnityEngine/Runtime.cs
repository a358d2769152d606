/*
 * Stand-in for the Unity engine: Time, Debug, Input, Application, Screen, PlayerPrefs, the yield
 * instructions, JsonUtility (handed on to Newtonsoft.Json), SystemInfo.
 * Time runs on the frames the host (or a test) gives to Engine.Frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Replaces Unity's runtime services with fixed or in-memory values. Time moves only when
    /// Advance is given a frame's length, and Input answers from keys the host queued with Press.
    /// Logs go to the Engine.Log hook, and quitting only sets Engine.QuitRequested.
    /// </summary>
    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Not reset when a scene loads, unlike Unity; it always equals time.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Counts only the frame lengths given to Advance, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        /// <summary>
        /// No smoothing is done; it gives deltaTime as it is.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Engine.Log?.Invoke(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Log("Exception: " + e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void Break() { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        LeftBracket = 91, RightBracket = 93,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
        /// <summary>The host presses a key: GetKeyDown/GetKey answer true for the next frame.</summary>
        public static void Press(KeyCode k) { lock (queued) queued.Add(k); }
        internal static void BeginFrame() { lock (queued) { down.Clear(); down.UnionWith(queued); queued.Clear(); } }
        internal static void EndFrame() { }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        /// <summary>
        /// Same as GetKeyDown: true only in the frame after Press, whereas Unity keeps GetKey true
        /// while a key is held; GetKeyUp is always false here.
        /// </summary>
        public static bool GetKey(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return false; }
        /// <summary>By Unity's key names: "up"/"down"/"left"/"right" are the arrows, "0".."9" the digit row, "[" "]" the brackets, "left shift" LeftShift.</summary>
        public static bool GetKeyDown(string name)
        {
            int arrow = Array.IndexOf(new[] { "up", "down", "right", "left" }, name);
            if (arrow >= 0) return down.Contains(KeyCode.UpArrow + arrow);
            if (name.Length == 1 && char.IsDigit(name[0])) return down.Contains(KeyCode.Alpha0 + (name[0] - '0'));
            if (name == "[" || name == "]") return down.Contains(name == "[" ? KeyCode.LeftBracket : KeyCode.RightBracket);
            KeyCode k; return Enum.TryParse(name.Replace(" ", ""), true, out k) && down.Contains(k);
        }
        public static bool GetKey(string name) { return GetKeyDown(name); }
        public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButton(int b) { return down.Contains(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return false; }
        /// <summary>
        /// Buttons, axes and touches are not read: they always give false, zero or none.
        /// </summary>
        public static bool GetButtonDown(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool anyKey { get { return down.Count > 0; } }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static bool multiTouchEnabled { get; set; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { ChineseTraditional = 41, English = 10, Unknown = 43 }

    public static class Application
    {
        public static event Action<string> UrlOpened;
        /// <summary>
        /// Platform, language, version and paths are fixed values, not read from a device.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "local.standin"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get { return "Platform"; } }
        public static string persistentDataPath { get { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), "standin-persistent"); } }
        public static string temporaryCachePath { get { return System.IO.Path.GetTempPath(); } }
        public static string dataPath { get { return System.IO.Path.GetFullPath(Engine.AssetsPath); } }
        public static string streamingAssetsPath { get { return System.IO.Path.GetFullPath(Engine.AssetsPath); } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseTraditional; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string loadedLevelName { get { return Engine.sceneName; } }
        public static int loadedLevel { get { return Engine.sceneIndex; } }
        /// <summary>Web pages are only logged (no browser here).</summary>
        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); UrlOpened?.Invoke(url); }
        /// <summary>
        /// Calls OnApplicationQuit on awoken behaviours and sets Engine.QuitRequested, but does not
        /// end the process itself.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("[Application.Quit]");
            foreach (var go in Engine.objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.CallByName(mb, "OnApplicationQuit", null, false);
            Engine.QuitRequested = true;
        }
        /// <summary>True for a scene the host registered (Unity: in the build or in a loaded bundle).</summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.HasScene(levelName); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return SceneManagement.SceneManager.LoadSceneAsync(index); }
        public static void ExternalCall(string fn, params object[] args) { Debug.Log("[ExternalCall] " + fn); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static float dpi { get { return 96f; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    /// <summary>PlayerPrefs kept in memory for the run (the host's session is one player's device).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string k, int v) { prefs[k] = v; }
        public static void SetFloat(string k, float v) { prefs[k] = v; }
        public static void SetString(string k, string v) { prefs[k] = v; }
        public static int GetInt(string k) { return GetInt(k, 0); }
        public static int GetInt(string k, int d) { object v; return prefs.TryGetValue(k, out v) && v is int i ? i : d; }
        public static float GetFloat(string k) { return GetFloat(k, 0f); }
        public static float GetFloat(string k, float d) { object v; return prefs.TryGetValue(k, out v) && v is float f ? f : d; }
        public static string GetString(string k) { return GetString(k, ""); }
        public static string GetString(string k, string d) { object v; return prefs.TryGetValue(k, out v) && v is string s ? s : d; }
        public static bool HasKey(string k) { return prefs.ContainsKey(k); }
        public static void DeleteKey(string k) { prefs.Remove(k); }
        public static void DeleteAll() { prefs.Clear(); }
        /// <summary>
        /// Nothing is written to disk, so the values are lost when the run ends, unlike Unity's.
        /// </summary>
        public static void Save() { }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitUntil(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting { get { return !p(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitWhile(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting { get { return p(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Done at once by default, so progress is only ever 0 or 1, never Unity's values in
        /// between.
        /// </summary>
        public bool isDone { get; internal set; } = true;
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    /// <summary>JsonUtility handed on to Newtonsoft.Json: public and [SerializeField] fields, as Unity reads them.</summary>
    public static class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<System.Reflection.MemberInfo> GetSerializableMembers(Type objectType)
            {
                var l = new List<System.Reflection.MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) l.Add(f);
                return l;
            }
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static object FromJson(string json, Type type) { return JsonConvert.DeserializeObject(json, type, settings); }
        public static void FromJsonOverwrite(string json, object o) { JsonConvert.PopulateObject(json, o, settings); }
        public static string ToJson(object o) { return JsonConvert.SerializeObject(o, settings); }
        public static string ToJson(object o, bool pretty) { return JsonConvert.SerializeObject(o, pretty ? Formatting.Indented : Formatting.None, settings); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed strings, not a device's real identifier or model.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "standin-device"; } }
        public static string deviceModel { get { return "standin"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }
}
