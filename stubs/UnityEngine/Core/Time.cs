// Stand-in for UnityEngine.Time: the clock Engine.Frame advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        internal static float delta;
        internal static bool inFixed;

        // Scaled; the fixed step inside FixedUpdate and the physics step.
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        /// <summary>
        /// Fixed at 0.02 with no setter here, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)now;
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static float timeScale { get; set; } = 1f;
        internal static int frameCount;

        internal static void Advance(float realDelta)
        {
            frameCount++;
            delta = realDelta * timeScale;
            unscaledNow += realDelta;
            now += delta;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            delta = 0f;
            inFixed = false;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
