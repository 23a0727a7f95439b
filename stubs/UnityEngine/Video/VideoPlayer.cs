// Stand-in for the Unity engine: VideoPlayer, nothing is shown; a started video ends at once.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public string url { get; set; }
        public VideoClip clip { get; set; }
        public VideoSource source { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool isPlaying { get { return false; } }
        public bool isPrepared { get; private set; }
        public double time { get; set; }
        public ulong frameCount { get { return 0; } }
        public float playbackSpeed { get; set; } = 1f;
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public bool skipOnDrop { get; set; }
        public bool waitForFirstFrame { get; set; }

        public void Prepare()
        {
            isPrepared = true;
            if (prepareCompleted != null) prepareCompleted(this);
        }
        public void Play()
        {
            if (!isPrepared) Prepare();
            if (started != null) started(this);
            if (loopPointReached != null) loopPointReached(this);
        }
        public void Pause() { }
        public void Stop() { }
    }

    public sealed class VideoClip : Object
    {
        public double length { get { return 0d; } }
    }

    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2 }
}
