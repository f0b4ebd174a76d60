// Engine stand-in: UnityEngine.Time. The clock advances a fixed 1/30 s each frame, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;
        static float levelLoadTime;

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get { return FrameSeconds * timeScale; } }

        public static float unscaledDeltaTime { get { return FrameSeconds; } }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += FrameSeconds;
            realtimeSinceStartup += FrameSeconds;
        }

        internal static void OnSceneLoaded() { levelLoadTime = time; }
    }
}
