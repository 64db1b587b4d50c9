// Stand-in for the Unity engine: Application (log event, URLs, data path, level loading) and SceneManager.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        // The host is always in play mode: there is no editor.
        public static bool isPlaying
        {
            get { return true; }
        }

        public static string persistentDataPath { get; internal set; } = DefaultDataPath();

        internal static string DefaultDataPath()
        {
            // Read from an environment variable or local app data, unlike Unity's fixed
            // per-platform path, which scripts cannot set.
            return Environment.GetEnvironmentVariable("PIXELGTA_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PixelGTA");
        }

        public static int loadedLevel
        {
            get { return Host._level; }
        }

        public static string loadedLevelName
        {
            get { return Host._level < 0 ? string.Empty : Host._scenes[Host._level].Name; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the link here, where Unity would open it in the system's browser.
            Console.WriteLine("open URL " + url);
        }

        public static void LoadLevel(string name)
        {
            Host.QueueLoad(name, Host._inFrame ? 0 : 1);
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(index >= 0 && index < Host._scenes.Count ? Host._scenes[index].Name : "#" + index);
        }

        // A background load takes half a second of frames, so a loading screen shows meanwhile.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Host.QueueLoad(name, 25);
        }

        public static void Quit()
        {
            Host.Quit();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Application.LoadLevelAsync(sceneName);
        }
    }
}
