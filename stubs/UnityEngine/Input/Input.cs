// Stand-in for the Unity engine: Input, a device with no touches, no mouse buttons and no keys held.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool touchPressureSupported { get { return false; } }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static LocationService location { get; } = new LocationService();

        public static Touch GetTouch(int index) { throw new UnityException("Index out of bounds."); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }

    // No location service on this player: never enabled by the user.
    public sealed class LocationService
    {
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get { return new LocationInfo(); } }
        public void Start() { status = LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public struct LocationInfo
    {
        public float latitude { get { return 0f; } }
        public float longitude { get { return 0f; } }
        public double timestamp { get { return 0d; } }
    }

    public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha8 = 56,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        LeftCommand = 310,
        LeftShift = 304
    }
}
