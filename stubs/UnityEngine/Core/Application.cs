// Engine stand-in: UnityEngine.Application. The data paths are the folder named by GAME_DATA_DIR, else ./game-data.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { return DataFolder(); } }

        public static string streamingAssetsPath { get { return Engine.StreamingAssetsFolder(); } }

        internal static string DataFolder()
        {
            string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (string.IsNullOrEmpty(dir)) dir = "game-data";
            dir = Path.GetFullPath(dir);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static string version { get { return "1.0"; } }

        public static int targetFrameRate { get; set; } = -1;

        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static bool QuitRequested { get; private set; }

        public static void Quit() { QuitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
