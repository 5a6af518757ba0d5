// Stand-in for the Unity engine (UnityEngine.Debug, LogType): log lines go to the console with a "[Log]",
// "[Warning]" or "[Error]" prefix and to Application.logMessageReceived; drawing calls do nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The kind of a log message.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    /// <summary>
    /// Logging.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild
        {
            // This stub always returns true; in Unity it is false in a player built without the
            // Development Build option.
            get { return true; }
        }

        /// <summary>Prints the line and raises Application.logMessageReceived.</summary>
        internal static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine((type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : "[Error] ") + text);
            Exception e = message as Exception;
            Application.RaiseLog(e == null ? text : e.GetType().Name + ": " + e.Message, e?.StackTrace ?? "", type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            // The context object is ignored here; in Unity it links the message to that object in
            // the Editor console.
            Write(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        /// <summary>
        /// This stub does nothing; Unity draws the line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
        {
        }
    }
}
