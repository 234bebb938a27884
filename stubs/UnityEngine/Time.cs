// Stands in for the Unity engine: Time, advanced by EngineHost.Frame.
namespace UnityEngine
{
    /// <summary>
    /// Frame times. deltaTime is the frame's dt times timeScale, or the fixed step inside
    /// FixedUpdate.
    /// </summary>
    public static class Time
    {
        private static float frameDelta;

        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            timeSinceLevelLoad += frameDelta;
        }

        internal static void Reset()
        {
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            frameDelta = unscaledDeltaTime = time = timeSinceLevelLoad = 0;
            frameCount = 0;
            inFixedStep = false;
        }
    }
}
