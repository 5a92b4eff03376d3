// Stand-in for UnityEngine's Debug and LogType: logs go to EngineHost.Logged (and the console).
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Log(LogType.Log, Text(message));
        /// <summary>
        /// The context object is dropped here; Unity attaches it to the log entry.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => EngineHost.Log(LogType.Warning, Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => EngineHost.Log(LogType.Error, Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => EngineHost.Log(LogType.Exception, exception.ToString());
        public static void LogException(Exception exception, Object context) => LogException(exception);

        public static void Assert(bool condition)
        {
            if (!condition) EngineHost.Log(LogType.Assert, "Assertion failed");
        }
        public static void Assert(bool condition, object message)
        {
            if (!condition) EngineHost.Log(LogType.Assert, Text(message));
        }

        static string Text(object message) => message?.ToString() ?? "Null";
    }
}
