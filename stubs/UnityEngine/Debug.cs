// Stand-in for the Unity engine: Debug prints one line per message and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write(message, "", LogType.Log);

        public static void LogWarning(object message) => Write(message, "Warning: ", LogType.Warning);

        public static void LogError(object message) => Write(message, "Error: ", LogType.Error);

        /// <summary>
        /// Empty in this stub, whereas Unity draws this ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        private static void Write(object message, string prefix, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, "", type);
        }
    }
}
