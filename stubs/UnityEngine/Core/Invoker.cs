// Stand-in for the Unity engine: MonoBehaviour.Invoke/InvokeRepeating by method name.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invoker
    {
        sealed class Pending
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Time;
            internal float Repeat;
            internal bool Cancelled;
        }

        static readonly List<Pending> s_Pending = new List<Pending>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Pending.Add(new Pending { Owner = owner, Method = method, Time = UnityEngine.Time.time + time, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Pending p in s_Pending)
                if (ReferenceEquals(p.Owner, owner) && (method == null || p.Method == method)) p.Cancelled = true;
            s_Pending.RemoveAll(p => p.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (Pending p in s_Pending)
                if (!p.Cancelled && ReferenceEquals(p.Owner, owner) && (method == null || p.Method == method)) return true;
            return false;
        }

        // Calls every invoke that is due; repeating ones are put back.
        internal static void Run()
        {
            float now = UnityEngine.Time.time;
            foreach (Pending p in s_Pending.ToArray())
            {
                if (p.Cancelled || p.Time > now) continue;
                if (p.Owner == null) { p.Cancelled = true; continue; }
                if (p.Repeat > 0f) p.Time += p.Repeat;
                else if (p.Repeat == 0f) p.Time = now + UnityEngine.Time.deltaTime;
                else p.Cancelled = true;
                Lifecycle.Invoke(p.Owner, p.Method, null, false);
            }
            s_Pending.RemoveAll(p => p.Cancelled);
        }

        internal static void Clear() { s_Pending.Clear(); }
    }
}
