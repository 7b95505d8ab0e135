// Stand-in for the game engine (Unity): Debug logging to the console, through a logger that can be switched off.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogger
    {
        /// <summary>
        /// Only logEnabled here; Unity's ILogger also has filterLogType, logHandler and the Log
        /// methods.
        /// </summary>
        bool logEnabled { get; set; }
    }

    internal sealed class ConsoleLogger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        /// <summary>
        /// The context object is ignored here; Unity's console uses it to point at the object the
        /// message is about.
        /// </summary>
        internal void Write(LogType type, object message, Object context)
        {
            if (!logEnabled) return;
            var text = message is null ? "Null" : message.ToString();
            Host.Logs.Add((type, text));
            Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
        }
    }

    public static class Debug
    {
        static readonly ConsoleLogger s_logger = new ConsoleLogger();
        public static ILogger unityLogger => s_logger;

        public static void Log(object message) => s_logger.Write(LogType.Log, message, null);
        public static void Log(object message, Object context) => s_logger.Write(LogType.Log, message, context);
        public static void LogFormat(string format, params object[] args) => s_logger.Write(LogType.Log, string.Format(format, args), null);
        public static void LogWarning(object message) => s_logger.Write(LogType.Warning, message, null);
        public static void LogError(object message) => s_logger.Write(LogType.Error, message, null);
        public static void LogError(object message, Object context) => s_logger.Write(LogType.Error, message, context);
        public static void LogErrorFormat(string format, params object[] args) => s_logger.Write(LogType.Error, string.Format(format, args), null);
        public static void LogException(Exception exception) => s_logger.Write(LogType.Exception, exception, null);

        internal static void Reset() => s_logger.logEnabled = true;
    }
}
