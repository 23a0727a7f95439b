// Stand-in for the Unity engine: AudioSource, silent; it keeps its settings and whether it "plays".
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        public AudioClip clip { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        // Nothing is heard: a looping clip "plays" until stopped, a single one ends at once.
        public bool isPlaying { get { return m_Playing && loop; } }

        public void Play() { m_Playing = true; }
        public void Play(ulong delay) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
    }
}
