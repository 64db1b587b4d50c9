// Stand-in for the Unity engine: the UnityEngine.Assertions.Must namespace (GunHandler imports it).
namespace UnityEngine.Assertions.Must
{
    public static class MustExtensions
    {
        public static void MustBeEqual<T>(this T actual, T expected)
        {
            if (!Equals(actual, expected))
            {
                Debug.LogError("Assertion failed: " + actual + " must be " + expected);
            }
        }
    }
}
