// Stand-in for Unity's Time: not the engine; EngineLoop advances it.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// No range check here; Unity rejects a timeScale below 0 or above 100.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = 0f;
            unscaledTime = 0f;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
