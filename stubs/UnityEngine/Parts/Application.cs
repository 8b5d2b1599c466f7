// Stand-in for UnityEngine's Application, SystemLanguage, LogType and Debug (each log a line on standard output).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Logs go to standard output, then to logMessageReceived subscribers with an empty stack
    /// trace.
    /// </summary>
    public enum SystemLanguage { English, French, German, Italian, Russian, Spanish, Ukrainian }

    public enum LogType { Error, Warning, Log }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string path;

        public static string persistentDataPath
        {
            get
            {
                if (path == null)
                {
                    // Unlike Unity, the path comes from this variable or a ShmupGame folder under
                    // local application data, created once and cached.
                    path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ShmupGame");
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        // From the LANG setting, e.g. "ru_RU.UTF-8".
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                return lang.StartsWith("ru") ? SystemLanguage.Russian
                    : lang.StartsWith("uk") ? SystemLanguage.Ukrainian
                    : lang.StartsWith("de") ? SystemLanguage.German
                    : lang.StartsWith("fr") ? SystemLanguage.French
                    : lang.StartsWith("es") ? SystemLanguage.Spanish
                    : lang.StartsWith("it") ? SystemLanguage.Italian
                    : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only logs the address, opening nothing.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        public static void Quit() => Engine.RequestQuit();

        internal static void ResetPath() => path = null;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);

        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, "", type);
        }
    }
}
