// Stand-in for Unity's Debug: writes to the console; not the engine.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Set by the host; false as in a release build.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }
}
