// Stand-in for UnityEngine.Assertions' Assert: a failed check is logged as an assertion.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) => Debug.Assert(condition, message ?? "Assertion failed");
    }
}
