// Stand-in for the Unity engine: Mathf and Random, the members the game calls.
namespace UnityEngine
{
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)(System.Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / System.Math.PI);

        public static float Abs(float f) => System.Math.Abs(f);
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
        public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);
        public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        private static readonly System.Random _rng = new System.Random();

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (_rng.Next(0x1000001) / (float)0x1000000);
        }

        // max excluded; min when both are equal.
        public static int Range(int min, int max)
        {
            // When max is below min, this returns min every time; Unity still returns a value
            // between the two.
            return max > min ? _rng.Next(min, max) : min;
        }
    }
}
