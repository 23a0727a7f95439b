// Stand-in for the Unity engine: UnityEngine.Assertions, failed checks are logged as in a player.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions { get; set; }

        static void Fail(string message)
        {
            if (raiseExceptions) throw new AssertionException(message);
            Debug.LogAssertion(message);
        }
        public static void IsTrue(bool condition) { if (!condition) Fail("Value was False"); }
        public static void IsTrue(bool condition, string message) { if (!condition) Fail(message); }
        public static void IsFalse(bool condition) { if (condition) Fail("Value was True"); }
        public static void IsFalse(bool condition, string message) { if (condition) Fail(message); }
        public static void IsNotNull(object value) { if (value == null || value is Object && (Object)value == null) Fail("Value was Null"); }
        public static void IsNotNull(object value, string message) { if (value == null || value is Object && (Object)value == null) Fail(message); }
        public static void IsNull(object value) { if (!(value == null || value is Object && (Object)value == null)) Fail("Value was not Null"); }
        public static void AreEqual<T>(T expected, T actual) { if (!Equals(expected, actual)) Fail("Values are not equal. Expected: " + expected + " Actual: " + actual); }
        public static void AreEqual<T>(T expected, T actual, string message) { if (!Equals(expected, actual)) Fail(message); }
        public static void AreNotEqual<T>(T expected, T actual) { if (Equals(expected, actual)) Fail("Values are equal: " + actual); }
    }

    public class AssertionException : UnityException
    {
        public AssertionException(string message) : base(message) { }
    }
}
