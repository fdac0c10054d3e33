// Stand-in for UnityEngine's Debug and its logger (the Unity engine is not here): messages go to
// standard output, errors with a prefix; there is no scene view, so DrawRay draws nothing.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        void LogError(string tag, object message);
        void LogException(Exception exception);
    }

    public class Logger : ILogger
    {
        internal Logger() { }
        public void LogError(string tag, object message) => Debug.LogError(tag + ": " + message);
        public void LogException(Exception exception) => Debug.LogException(exception);
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message ?? "Null"));

        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
