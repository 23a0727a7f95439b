// Stand-in for the Unity engine: Animation (legacy), AnimationClip and AnimationState; clips are kept, nothing plays.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// time and normalizedTime are two separate values here; in Unity setting one moves the
        /// other, normalizedTime being time divided by length.
        /// </summary>
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        // The clips the component holds, as its prefab lists them (copied with it).
        List<AnimationState> m_States = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        // Nothing plays: a clip is done as soon as it starts.
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States) if (s.name == name) return s;
                return null;
            }
        }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
        public void AddClip(AnimationClip clip, string newName) { m_States.Add(new AnimationState(clip, newName)); }
        public bool Play() { return true; }
        public bool Play(string animation) { return this[animation] != null; }
        public bool Play(PlayMode mode) { return true; }
        public bool Play(string animation, PlayMode mode) { return this[animation] != null; }
        public void CrossFade(string animation) { }
        public void CrossFade(string animation, float fadeLength) { }
        /// <summary>
        /// Gives the clip's existing state, or null. Unity queues a copy of the clip and returns
        /// that copy's new state.
        /// </summary>
        public AnimationState PlayQueued(string animation) { return this[animation]; }
        public void Stop() { }
        public void Stop(string name) { }
        public void Rewind() { }
        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }

    public sealed class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, Clamp = 1 }
    public enum PlayMode { StopAll = 4 }
}
