// Stand-in for the Unity engine: Animator, no playback; parameters, triggers and the played state are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public sealed class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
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
        public Vector3 velocity { get { return Vector3.zero; } }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return false; } }

        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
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
        public void Play(int stateNameHash, int layer, float normalizedTime) { m_State = stateNameHash; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void Rebind() { m_Triggers.Clear(); }
        public void Update(float deltaTime) { }

        // No playback: the state last played is reported, already at its end.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }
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
        // The state's clip, as a blank placeholder (no events, no length).
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo(new AnimationClip()) };
        }
    }

    public struct AnimatorStateInfo
    {
        readonly int m_Hash;
        internal AnimatorStateInfo(int hash) { m_Hash = hash; }
        public int shortNameHash { get { return m_Hash; } }
        public int fullPathHash { get { return m_Hash; } }
        public int tagHash { get { return 0; } }
        [System.Obsolete] public int nameHash { get { return m_Hash; } }
        public float normalizedTime { get { return 1f; } }
        public float length { get { return 0f; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return false; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
        public bool IsTag(string tag) { return false; }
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
        public bool isHuman { get { return false; } }
    }

    public enum AnimatorCullingMode { AlwaysAnimate = 0 }

    // Attached to animator states: the animator never plays, so it is never called.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
