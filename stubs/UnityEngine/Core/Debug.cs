// Engine stand-in: UnityEngine.Debug. Log lines go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        static void Write(string level, object message) { Console.Error.WriteLine(level + message); }

        public static void Log(object message) { Write("", message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }
}
