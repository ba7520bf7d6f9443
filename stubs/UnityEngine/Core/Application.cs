// Stands in for the engine: Time, Application and Debug.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)(DateTime.Now - System.Diagnostics.Process.GetCurrentProcess().StartTime).TotalSeconds;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed at false, as in a player; Unity gives true inside the editor.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The version of the build: the entry assembly's.</summary>
        public static string version => (System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0)).ToString(3);
        public static string unityVersion => "stand-in " + typeof(Application).Assembly.GetName().Version.ToString(3);
        public static string dataPath => AppContext.BaseDirectory;
        /// <summary>
        /// The user's local application data folder itself, where Unity gives a folder per company
        /// and product.
        /// </summary>
        public static string persistentDataPath => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        public static bool runInBackground { get; set; }

        /// <summary>Ends the frame loop after the current frame.</summary>
        public static void Quit() => FrameLoop.quit = true;
        public static void Quit(int exitCode)
        {
            Environment.ExitCode = exitCode;
            Quit();
        }

        internal static void Log(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        private static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            Console.Error.WriteLine(type + ": " + text);
            // Only exceptions pass a stack trace to logMessageReceived; other types pass an empty
            // one, where Unity by default passes a stack trace for logs, warnings and errors too.
            Application.Log(text, type == LogType.Exception ? Environment.StackTrace : "", type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void Log(object message, Object context) => Write(message, LogType.Log);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogError(object message, Object context) => Write(message, LogType.Error);
        public static void LogErrorFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);
        public static void Assert(bool condition, object message = null) { if (!condition) Write(message ?? "Assertion failed", LogType.Assert); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
    }
}
