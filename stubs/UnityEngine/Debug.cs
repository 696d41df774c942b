// Stand-in for UnityEngine.Debug (Unity's engine API): messages go to the console and to
// Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        /// <summary>When false, messages still reach Application.logMessageReceived but are not printed.</summary>
        public static bool printToConsole = true;

        private static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            if (printToConsole) Console.WriteLine("[" + type + "] " + text);
            // The stack-trace argument is the message itself for exceptions and empty otherwise,
            // where Unity passes a real stack trace.
            Application.RaiseLog(text, type == LogType.Exception ? text : "", type);
        }

        public static void Log(object message) => Write(LogType.Log, message, null);

        public static void LogWarning(object message) => Write(LogType.Warning, message, null);

        public static void LogError(object message) => Write(LogType.Error, message, null);

        public static void LogError(object message, Object context) => Write(LogType.Error, message, context);

        public static void LogException(Exception exception) => Write(LogType.Exception, exception, null);

        /// <summary>
        /// Draws nothing, where Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
