// Stand-in for the Unity engine: Time, the simulated clock that EngineLoop advances each frame.
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This follows the simulated unscaled clock, so it moves only when a frame is advanced. In
        /// Unity it is the real time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - LevelLoadTime; } }
        public static int frameCount { get; internal set; }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static float LevelLoadTime;

        internal static void Reset()
        {
            time = 0f; deltaTime = 0f; unscaledTime = 0f; unscaledDeltaTime = 0f;
            frameCount = 0; s_TimeScale = 1f; LevelLoadTime = 0f;
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
            frameCount++;
        }
    }
}
