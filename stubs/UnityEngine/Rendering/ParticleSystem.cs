// Stand-in for the Unity engine: ParticleSystem, nothing simulated; settings and the playing flag are kept.
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        MainModule m_Main = new MainModule();
        public MainModule main { get { return m_Main; } }
        /// <summary>
        /// Unity's EmissionModule writes through to its particle system; this stub returns a fresh
        /// struct on each call, so enabled always reads false and any set is lost.
        /// </summary>
        public EmissionModule emission { get { return new EmissionModule(); } }
        public bool isPlaying { get { return m_Playing; } }
        public bool isStopped { get { return !m_Playing; } }
        public bool isPaused { get; private set; }
        public float time { get; set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_Playing = true; isPaused = false; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_Playing = false; }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { isPaused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { time = t; }
        public void Simulate(float t, bool withChildren) { time = t; }
        public void Simulate(float t, bool withChildren, bool restart) { time = t; }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
            public float startSize { get; set; }
        }

        /// <summary>
        /// Always 0 here, since nothing is emitted; Unity returns the number of live particles it
        /// copied.
        /// </summary>
        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }

        public sealed class MainModule
        {
            public float duration { get; set; } = 5f;
            public bool loop { get; set; } = true;
            public MinMaxCurve startLifetime { get; set; } = 5f;
            public MinMaxCurve startSize { get; set; } = 1f;
            public MinMaxCurve startRotation { get; set; }
            public MinMaxGradient startColor { get; set; } = Color.white;
            public bool playOnAwake { get; set; } = true;
        }

        public struct EmissionModule
        {
            public bool enabled { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve { constant = constant }; }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient { color = color }; }
        }
    }
}
