// Stand-in for the Unity engine: Input, a touch screen with one finger and no keys held. The Player (a stand-in for
// the device) puts the finger down, moves and lifts it for the next frame (Finger); Input reports it for that frame,
// as Unity does with mouse simulation on: a touch that began is the left mouse button going down, one that ended it
// going up, and the mouse position stays at the last touch. The screen draws nothing, so the device also says which
// UI object is drawn under the finger (the EventSystem's raycasts read it). A mouse wheel's notches turn for one frame.
namespace UnityEngine
{
    public static class Input
    {
        static Touch? s_Touch;
        static Vector3 s_MousePosition;
        static Vector2 s_Scroll;

        /// <summary>The UI object drawn under the finger, if any.</summary>
        public static GameObject drawnUnderFinger { get; private set; }

        /// <summary>For the next frame: the finger goes down (Began), moves (Moved) or is lifted (Ended) at _position over _drawn.</summary>
        public static void Finger(TouchPhase _phase, Vector2 _position, GameObject _drawn)
        {
            Vector2 delta = s_Touch.HasValue && _phase != TouchPhase.Began ? _position - s_Touch.Value.position : Vector2.zero;
            s_Touch = new Touch { phase = _phase, position = _position, deltaPosition = delta, deltaTime = Time.deltaTime, pressure = 1f };
            s_MousePosition = _position;
            drawnUnderFinger = _drawn;
        }

        /// <summary>For the next frame: the mouse wheel turns _notches (away from the player: positive), the pointer at _position.</summary>
        public static void Wheel(float _notches, Vector2 _position)
        {
            s_Scroll = new Vector2(0f, _notches);
            s_MousePosition = _position;
        }

        // At the end of a frame a held finger stands still, a lifted one is gone; the wheel stops.
        internal static void EndFrame()
        {
            s_Scroll = Vector2.zero;
            if (!s_Touch.HasValue) return;
            Touch touch = s_Touch.Value;
            if (touch.phase == TouchPhase.Ended)
                s_Touch = null;
            else
            {
                touch.phase = TouchPhase.Stationary;
                touch.deltaPosition = Vector2.zero;
                s_Touch = touch;
            }
        }

        internal static void Reset()
        {
            s_Touch = null;
            s_MousePosition = Vector3.zero;
            s_Scroll = Vector2.zero;
            drawnUnderFinger = null;
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return s_Scroll; } }
        public static int touchCount { get { return s_Touch.HasValue ? 1 : 0; } }
        public static Touch[] touches { get { return s_Touch.HasValue ? new[] { s_Touch.Value } : new Touch[0]; } }
        public static bool touchPressureSupported { get { return false; } }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Vector3 acceleration { get { return Vector3.zero; } }

        public static LocationService location { get; } = new LocationService();

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !s_Touch.HasValue) throw new UnityException("Index out of bounds.");
            return s_Touch.Value;
        }
        static bool Left(int button, TouchPhase phase) { return button == 0 && s_Touch.HasValue && s_Touch.Value.phase == phase; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Touch.HasValue && s_Touch.Value.phase != TouchPhase.Ended; }
        public static bool GetMouseButtonDown(int button) { return Left(button, TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return Left(button, TouchPhase.Ended); }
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
