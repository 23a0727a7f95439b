// Stand-in for the Unity engine: Debug, logging to the console (and Application.logMessageReceived).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // A release player: no development build.
        public static bool isDebugBuild { get { return false; } }

        /// <summary>
        /// The context argument is ignored here. Unity uses it to link the message to that object
        /// in the Editor console.
        /// </summary>
        static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : type == LogType.Assert ? "Assert: " : "Error: ";
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(prefix + text);
            // Listeners get "Type: message" and the exception's own stack trace, as Unity hands them over.
            Exception e = message as Exception;
            if (e != null) Application.Notify(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", type);
            else Application.Notify(text, "", type);
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception, null); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception, context); }

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message, null); }

    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
