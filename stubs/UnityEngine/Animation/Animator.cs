// Stand-in for the Unity engine: Animator, playing its controller's states (AnimatorGraph.cs): time, transitions, clip events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        // The states and transitions, as a controller asset holds them (null: none, nothing plays).
        internal AnimatorGraph graph;
    }

    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
            // Overrides set by name are kept apart from those set by clip, so GetOverrides and
            // this[clip] never see them, while in Unity both indexers reach the same override.
            get { AnimationClip c; return m_Overrides.TryGetValue(name, out c) ? c : null; }
            set { m_Overrides[name] = value; }
        }
        readonly Dictionary<AnimationClip, AnimationClip> m_ClipOverrides = new Dictionary<AnimationClip, AnimationClip>();
        public AnimationClip this[AnimationClip clip]
        {
            get { AnimationClip c; return clip != null && m_ClipOverrides.TryGetValue(clip, out c) ? c : null; }
            set { if (clip != null) m_ClipOverrides[clip] = value; }
        }
        // Each clip of the base controller with its override (null where none).
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            AnimationClip[] clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
            foreach (AnimationClip clip in clips) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(clip, this[clip]));
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly HashSet<int> m_Triggers = new HashSet<int>();
        int m_State;
        AnimatorGraph.State m_Playing;
        float m_Time;
        bool m_Entered;
        static readonly List<Animator> s_Live = new List<Animator>();

        public Animator() { s_Live.Add(this); }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        // No playback: the root stays where the transform is, with no velocity.
        public Vector3 rootPosition { get { return transform.position; } set { } }
        public Quaternion rootRotation { get { return transform.rotation; } set { } }
        public Quaternion targetRotation { get { return transform.rotation; } }
        public Vector3 bodyPosition { get { return transform.position; } set { } }
        public bool isHuman { get { return avatar != null && avatar.isHuman; } }
        // The root's motion: the playing state's speed along the fighter's facing.
        public Vector3 velocity { get { return m_Playing == null ? Vector3.zero : transform.forward * (m_Playing.rootSpeed * speed); } }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return false; } }

        /// <summary>
        /// Uses string.GetHashCode, so the ids differ from Unity's and may differ between runs on
        /// runtimes that randomize string hashing; a hash stored as a number in data matches
        /// nothing here.
        /// </summary>
        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        /// <summary>
        /// The damped form sets the value at once and ignores dampTime and deltaTime, where Unity
        /// eases toward the value over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(StringToHash(name), out v) && v; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public void SetTrigger(string name) { m_Triggers.Add(StringToHash(name)); }
        public void SetTrigger(int id) { m_Triggers.Add(id); }
        public void ResetTrigger(string name) { m_Triggers.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id); }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // A state the controller lacks is not played (the animator goes on as it was).
            AnimatorGraph graph = Graph();
            if (graph != null && graph.Find(stateNameHash) == null) return;
            m_State = stateNameHash;
            Enter(graph == null ? null : graph.Find(stateNameHash), normalizedTime);
        }
        /// <summary>
        /// Switches at once with no blend, where Unity fades over transitionDuration; so
        /// IsInTransition is always false and GetAnimatorTransitionInfo is all zero in this stub.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void Rebind() { m_Triggers.Clear(); m_Playing = null; m_State = 0; }
        public void Update(float deltaTime) { Advance(deltaTime); }

        // A state of no controller is reported already at its end.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_Playing == null) return new AnimatorStateInfo(m_State);
            return new AnimatorStateInfo(m_State, m_Playing.tagHash, m_Time / m_Playing.length, m_Playing.length, m_Playing.loop);
        }

        // The base controller's graph (an override controller plays its base's states).
        AnimatorGraph Graph()
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            while (c is AnimatorOverrideController) c = ((AnimatorOverrideController)c).runtimeAnimatorController;
            return c == null ? null : c.graph;
        }

        void Enter(AnimatorGraph.State state, float normalizedTime)
        {
            AnimatorGraph.State left = m_Playing;
            if (left != null)
                foreach (StateMachineBehaviour b in left.behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            m_Playing = state;
            if (state == null) return;
            m_State = state.hash;
            m_Time = normalizedTime * state.length;
            m_Entered = true;
            foreach (StateMachineBehaviour b in state.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        // A frame of the controller: time goes on, the clip's events crossed are sent to the object's scripts,
        // then the first transition whose conditions hold (any state's first) is taken.
        void Advance(float deltaTime)
        {
            AnimatorGraph graph = Graph();
            if (graph == null) return;
            // Nothing played yet (or a state the controller lacks): the default state.
            if (m_Playing == null || graph.Find(m_Playing.hash) != m_Playing)
                Enter(graph.Find(m_State) ?? graph.Find(graph.defaultHash), 0f);
            if (m_Playing == null) return;
            AnimatorGraph.State playing = m_Playing;
            float from = m_Entered ? m_Time - 1e-5f : m_Time;
            m_Entered = false;
            m_Time += deltaTime * speed;
            foreach (AnimationEvent e in playing.clip.events)
                for (float at = e.time; at <= m_Time; at += playing.length)
                {
                    if (at > from) gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
                    if (!playing.loop || playing.length <= 0f || m_Playing != playing) break;
                }
            if (m_Playing != playing) return;
            foreach (StateMachineBehaviour b in playing.behaviours) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            if (m_Playing != playing) return;
            AnimatorGraph.Transition taken = graph.Take(graph.anyState, this, playing) ?? graph.Take(playing.transitions, this, playing);
            if (taken != null) Enter(graph.Find(taken.toHash), 0f);
        }

        // Whether a transition's condition holds; a trigger it uses is consumed when the transition is taken.
        internal bool Holds(AnimatorGraph.Condition c)
        {
            switch (c.mode)
            {
                case '!': bool b; return !(m_Bools.TryGetValue(c.hash, out b) && b);
                case '=': return Number(c.hash) == c.value;
                case '#': return Number(c.hash) != c.value;
                case '>': return Number(c.hash) > c.value;
                case '<': return Number(c.hash) < c.value;
                default: bool v; return m_Triggers.Contains(c.hash) || m_Bools.TryGetValue(c.hash, out v) && v;
            }
        }
        internal void Consume(AnimatorGraph.Condition c) { m_Triggers.Remove(c.hash); }
        float Number(int hash) { int i; return m_Ints.TryGetValue(hash, out i) ? i : GetFloat(hash); }

        // Every live animator of an active object plays a frame (the engine's frame loop calls this after the scripts' Update).
        internal static void RunFrame(float deltaTime)
        {
            foreach (Animator a in s_Live.ToArray())
            {
                if (a == null) { s_Live.Remove(a); continue; }
                if (a.enabled && a.gameObject.activeInHierarchy && !a.gameObject.IsAsset) a.Advance(deltaTime);
            }
        }
        public bool IsInTransition(int layerIndex) { return false; }

        // No IK or target matching is solved: the requests are accepted and change nothing.
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
        public bool isMatchingTarget { get { return false; } }
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime) { }

        // A humanoid bone: the descendant whose name ends with the bone's name (rigs name them so), else null.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            string bone = humanBoneId.ToString();
            foreach (Transform t in GetComponentsInChildren<Transform>(true))
                if (t.name.EndsWith(bone, System.StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
        // The state's clip (a blank placeholder for a state of no controller).
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // With nothing playing, Unity returns an empty array; this stub returns one blank
            // clip.
            return new[] { new AnimatorClipInfo(m_Playing != null ? m_Playing.clip : new AnimationClip()) };
        }
    }

    public struct AnimatorStateInfo
    {
        readonly int m_Hash, m_Tag;
        readonly float m_Time, m_Length;
        readonly bool m_Loop;
        internal AnimatorStateInfo(int hash) : this(hash, 0, 1f, 0f, false) { }
        internal AnimatorStateInfo(int hash, int tag, float normalizedTime, float length, bool loop)
        {
            m_Hash = hash; m_Tag = tag; m_Time = normalizedTime; m_Length = length; m_Loop = loop;
        }
        public int shortNameHash { get { return m_Hash; } }
        /// <summary>
        /// The same as shortNameHash in this stub; Unity hashes the layer-qualified path, so there
        /// the two differ.
        /// </summary>
        public int fullPathHash { get { return m_Hash; } }
        public int tagHash { get { return m_Tag; } }
        [System.Obsolete] public int nameHash { get { return m_Hash; } }
        public float normalizedTime { get { return m_Time; } }
        public float length { get { return m_Length; } }
        /// <summary>
        /// Always 1 in this stub; Unity reports the playing state's speed.
        /// </summary>
        public float speed { get { return 1f; } }
        public bool loop { get { return m_Loop; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
    }

    public enum AvatarTarget { Root = 0 }
    public enum HumanBodyBones { Hips = 0 }

    public struct MatchTargetWeightMask
    {
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            this.positionXYZWeight = positionXYZWeight;
            this.rotationWeight = rotationWeight;
        }
        public Vector3 positionXYZWeight { get; set; }
        public float rotationWeight { get; set; }
    }

    public struct AnimatorTransitionInfo
    {
        public int nameHash { get { return 0; } }
        public int userNameHash { get { return 0; } }
        public int fullPathHash { get { return 0; } }
        public float normalizedTime { get { return 0f; } }
    }

    public struct AnimatorClipInfo
    {
        readonly AnimationClip m_Clip;
        internal AnimatorClipInfo(AnimationClip clip) { m_Clip = clip; }
        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return 1f; } }
    }

    public sealed class Avatar : Object
    {
        public bool isValid { get { return true; } }
        /// <summary>
        /// Never humanoid in this stub, so Animator.isHuman is always false, while Unity reports
        /// the avatar's rig; GetBoneTransform still searches by name, where Unity gives null for a
        /// non-humanoid animator.
        /// </summary>
        public bool isHuman { get { return false; } }
    }

    public enum AnimatorCullingMode { AlwaysAnimate = 0 }

    // Attached to animator states (a controller's "behaviours"): told as its state is entered, played and left.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
