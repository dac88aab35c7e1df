// Stand-in for UnityEngine.Debug (the engine is absent here): log lines to the console (standard
// error, so that the screen that Host prints stays apart); errors are also kept in Engine.errors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message)
        {
            Engine.errors.Add(message + "");
            Console.Error.WriteLine("Error: " + message);
        }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { LogError(exception); }
    }
}
