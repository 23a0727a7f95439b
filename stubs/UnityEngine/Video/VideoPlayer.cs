// Stand-in for the Unity engine: VideoPlayer, nothing is shown; a started video ends at once.
namespace UnityEngine.Video
{
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;

        public string url { get; set; }
        public VideoClip clip { get; set; }
        public VideoSource source { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return false; } }
        public bool isPrepared { get; private set; }
        public double time { get; set; }
        public ulong frameCount { get { return 0; } }
        public RenderTexture targetTexture { get; set; }
        public VideoRenderMode renderMode { get; set; }

        /// <summary>
        /// Play raises prepareCompleted, started and loopPointReached at once, within this call,
        /// unlike Unity, which prepares and plays over later frames; isPlaying also stays false
        /// here.
        /// </summary>
        public void Play()
        {
            if (!isPrepared)
            {
                isPrepared = true;
                if (prepareCompleted != null) prepareCompleted(this);
            }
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
    public enum VideoRenderMode { RenderTexture = 2 }
}
