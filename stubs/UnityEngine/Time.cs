// Stand-in for the Unity engine: Time, advanced by Host in frames of a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 0.02f;
        internal static double _time, _real;
        internal static int _frame;

        public static float time
        {
            get { return (float)_time; }
        }

        public static float deltaTime
        {
            get { return Step * timeScale; }
        }

        /// <summary>
        /// Read-only at 0.02 here, whereas Unity lets fixedDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return Step; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)_real; }
        }

        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            _frame++;
            _real += Step;
            _time += Step * timeScale;
        }

        internal static void Reset()
        {
            _time = _real = 0;
            _frame = 0;
            timeScale = 1f;
        }
    }
}
