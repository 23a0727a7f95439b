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
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
            get { AnimationClip c; return m_Overrides.TryGetValue(name, out c) ? c : null; }
            set { m_Overrides[name] = value; }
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
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized { get { return true; } }
        public bool hasBoundPlayables { get { return false; } }
        public int layerCount { get { return 1; } }

        public static int StringToHash(string name) { return name == null ? 0 : name.GetHashCode(); }

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(string name) { m_Triggers.Add(StringToHash(name)); }
        public void SetTrigger(int id) { m_Triggers.Add(id); }
        public void ResetTrigger(string name) { m_Triggers.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Triggers.Remove(id); }
        public bool IsTriggerSet(string name) { return m_Triggers.Contains(StringToHash(name)); }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { m_State = stateNameHash; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
        public void Rebind() { m_Triggers.Clear(); }
        public void Update(float deltaTime) { }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public float GetLayerWeight(int layerIndex) { return layerIndex == 0 ? 1f : 0f; }

        // No playback: the state last played is reported, already at its end.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State); }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(0); }
        public bool IsInTransition(int layerIndex) { return false; }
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
        [System.Obsolete] public int nameHash { get { return m_Hash; } }
        public float normalizedTime { get { return 1f; } }
        public float length { get { return 0f; } }
        public float speed { get { return 1f; } }
        public bool loop { get { return false; } }
        public bool IsName(string name) { return Animator.StringToHash(name) == m_Hash; }
        public bool IsTag(string tag) { return false; }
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

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    // Attached to animator states: the animator never plays, so it is never called.
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
