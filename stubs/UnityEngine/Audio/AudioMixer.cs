// Stand-in for the Unity engine: UnityEngine.Audio mixers, kept as named objects with their parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}
