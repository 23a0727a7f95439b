// Stand-in for the Unity engine: UnityEvent and its generic forms, which call their listeners on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    // The listener list shared by every arity: Invoke calls a snapshot, so listeners may add or remove.
    [Serializable]
    public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : class
    {
        readonly List<TAction> m_Listeners = new List<TAction>();

        public void AddListener(TAction call) { if (call != null) m_Listeners.Add(call); }
        public void RemoveListener(TAction call) { m_Listeners.Remove(call); }
        public override void RemoveAllListeners() { m_Listeners.Clear(); }

        protected void Each(Action<TAction> call)
        {
            foreach (TAction listener in m_Listeners.ToArray()) call(listener);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { Each(a => a()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { Each(a => a(arg0)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { Each(a => a(arg0, arg1)); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { Each(a => a(arg0, arg1, arg2)); }
    }
}
