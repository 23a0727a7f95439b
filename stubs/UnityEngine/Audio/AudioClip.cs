// Stand-in for the Unity engine: AudioClip, a silent clip with a length.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>
        /// The stream argument is ignored and no sample data is kept, unlike Unity; length in
        /// seconds is samples over frequency, as in Unity.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
