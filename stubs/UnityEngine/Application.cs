// Stands in for the Unity engine: Application, Screen, SystemInfo and Debug. The host sets the
// platform, data folder, version and screen size.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        tvOS = 31,
    }

    /// <summary>
    /// The running application: platform (a desktop player unless the host sets it), data folder,
    /// version, scene loading by name, URLs (printed) and quitting (a flag the host reads).
    /// </summary>
    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "PlayerData");

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;

        internal static void Reset()
        {
            platform = RuntimePlatform.WindowsPlayer;
            version = "1.0";
            targetFrameRate = -1;
            Debug.isDebugBuild = true;
            Screen.width = 1280;
            Screen.height = 720;
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>
        /// The folder for saved data (created on first use).
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static string loadedLevelName
        {
            get { return EngineHost.activeSceneName; }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.LoadScene(name);
        }

        /// <summary>
        /// 1 for a registered scene, else 0.
        /// </summary>
        public static float GetStreamProgressForLevel(string levelName)
        {
            return EngineHost.HasScene(levelName) ? 1 : 0;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    public enum ScreenOrientation
    {
        LandscapeLeft = 3,
        AutoRotation = 5,
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>
    /// The screen: 1280x720 unless the host or SetResolution changes it.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Desktop PC"; }
        }
    }

    /// <summary>
    /// Prints to standard output; warnings and errors get a prefix. Drawing calls do nothing.
    /// </summary>
    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
