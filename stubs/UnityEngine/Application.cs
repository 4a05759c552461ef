// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// Application, Debug, Screen, SystemInfo, Input and the platform enums: a desktop player with plain values.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static LogCallback registered;
        public static void RegisterLogCallback(LogCallback handler) => registered = handler;
        public static void RegisterLogCallbackThreaded(LogCallback handler) => registered = handler;
        internal static void RaiseLog(string message, string stack, LogType type)
        {
            registered?.Invoke(message, stack, type);
            logMessageReceived?.Invoke(message, stack, type);
        }

        static string Under(params string[] parts)
        {
            string p = Path.Combine(EngineHost.DataPath, Path.Combine(parts));
            Directory.CreateDirectory(p);
            return p;
        }
        public static string persistentDataPath => Under("persistent");
        public static string temporaryCachePath => Under("cache");
        public static string dataPath => Under("data");
        public static string streamingAssetsPath => Under("data", "StreamingAssets");

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This platform and the language below are fixed in this stub, while Unity reports the
        /// running platform and the system's language.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string version => "1.0";
        public static string unityVersion => "4.6.0";
        public static string bundleIdentifier => "com.standin.game";
        public static bool genuine => true;

        public static bool isLoadingLevel => EngineHost.IsLoading;
        public static string loadedLevelName => EngineHost.LoadedScene;
        public static int loadedLevel => EngineHost.LoadedSceneIndex;
        /// <summary>Completes at the start of the next frame, as Unity's.</summary>
        public static void LoadLevel(string name) => EngineHost.RequestLevel(name);
        public static void LoadLevel(int index) => EngineHost.RequestLevel(EngineHost.SceneName(index));
        public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); EngineHost.RequestLevel(name, op); return op; }
        public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(EngineHost.SceneName(index));

        public static void Quit() => EngineHost.QuitRequested = true;
        /// <summary>No browser here: the URL is only logged.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            if (type == LogType.Log) Console.WriteLine(text); else Console.Error.WriteLine(type + ": " + text);
            Application.RaiseLog(text, type == LogType.Log ? "" : Environment.StackTrace, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void Log(object message, Object context) => Write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);
        public static void LogWarningFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogError(object message, Object context) => Write(message, LogType.Error);
        public static void LogErrorFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Error);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
        public static void Assert(bool condition, object message = null) { if (!condition) Write("Assertion failed: " + message, LogType.Assert); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
        public static void Break() { }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi => 96;
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// This stub changes width and height at once, while in Unity the new resolution takes
        /// effect only after the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "PC";
        public static string deviceUniqueIdentifier => "standin-" + Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => Environment.OSVersion.ToString();
        /// <summary>
        /// These sizes are fixed in this stub, while Unity reports the device's real memory and
        /// graphics limits.
        /// </summary>
        public static int systemMemorySize => 4096;
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "Stand-in renderer";
        public static int graphicsMemorySize => 512;
        public static int maxTextureSize => 8192;
        public static int graphicsShaderLevel => 30;
        public static bool supportsRenderTextures => true;
        /// <summary>
        /// This stub answers true for every format, while Unity checks what the graphics device
        /// supports.
        /// </summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// No input device: nothing is pressed unless the host presses mouse button 0 (Press, Move, Release).
    /// As Unity's, GetMouseButtonDown and GetMouseButtonUp hold for the one frame after the press or
    /// release (EngineHost.RunFrame clears them at its end); GetMouseButton holds while pressed.
    /// </summary>
    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool multiTouchEnabled { get; set; }
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>Puts mouse button 0 down at the screen point.</summary>
        public static void Press(Vector3 screenPoint)
        {
            mousePosition = screenPoint;
            if (!held) down = true;
            held = true;
        }
        public static void Move(Vector3 screenPoint) => mousePosition = screenPoint;
        /// <summary>Lets mouse button 0 go where the pointer is.</summary>
        public static void Release()
        {
            if (held) up = true;
            held = false;
        }
        internal static void EndFrame() => down = up = false;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static float GetAxis(string axis) => 0;
        public static bool anyKey => false;
    }

    public static class Profiler
    {
        public static uint GetTotalAllocatedMemory() => (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
        public static void BeginSample(string name) { }
        public static void EndSample() { }
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        /// <summary>
        /// This stub deletes nothing and always reports success, and IsVersionCached always reports
        /// nothing cached.
        /// </summary>
        public static bool CleanCache() => true;
        public static bool IsVersionCached(string url, int version) => false;
    }

    /// <summary>No Java VM on this platform: every call fails plainly.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("No Android runtime: " + className); }
        public T Call<T>(string method, params object[] args) => default;
        public void Call(string method, params object[] args) { }
        public T GetStatic<T>(string field) => default;
        public T CallStatic<T>(string method, params object[] args) => default;
        public void CallStatic(string method, params object[] args) { }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() => -1;
        public static IntPtr ExceptionOccurred() => IntPtr.Zero;
        public static void ExceptionClear() { }
        public static void ExceptionDescribe() { }
    }
}
