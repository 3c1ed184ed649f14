// Stand-in for the Unity engine's Debug: the log goes to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            // A null message prints an empty line here; Unity logs "Null".
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Console.WriteLine("Warning: " + string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Console.WriteLine("Error: " + string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }
}
