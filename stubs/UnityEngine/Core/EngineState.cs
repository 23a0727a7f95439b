// Stand-in for the Unity engine: the registry of live objects, the destroy queue and the message pump of one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class EngineState
    {
        // Every live object, by instance id (creation order).
        static readonly SortedDictionary<int, Object> s_All = new SortedDictionary<int, Object>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        sealed class PendingDestroy
        {
            internal Object Target;
            internal float Time;
        }
        static readonly List<PendingDestroy> s_Destroy = new List<PendingDestroy>();

        internal static bool InFrame;

        // Work the engine itself finishes in a later frame (e.g. a settings update).
        static readonly List<Action> s_NextFrame = new List<Action>();
        internal static void NextFrame(Action a) { s_NextFrame.Add(a); }
        internal static void RunNextFrameWork()
        {
            if (s_NextFrame.Count == 0) return;
            Action[] work = s_NextFrame.ToArray();
            s_NextFrame.Clear();
            foreach (Action a in work) a();
        }

        internal static void Register(Object o) { s_All[o.GetInstanceID()] = o; }
        internal static void Unregister(Object o) { s_All.Remove(o.GetInstanceID()); }

        internal static IEnumerable<GameObject> SceneGameObjects()
        {
            foreach (Object o in new List<Object>(s_All.Values))
            {
                GameObject go = o as GameObject;
                if (go != null && !go.m_Destroyed && go.m_SceneHandle != 0 && !go.IsAsset) yield return go;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (Object o in new List<Object>(s_All.Values))
            {
                if (o.m_Destroyed || !type.IsInstanceOfType(o)) continue;
                GameObject go = o as GameObject ?? (o is Component ? ((Component)o).m_GameObject : null);
                // A component made with new, on no game object, is in no scene: none finds it.
                if (go == null && o is Component) continue;
                if (go != null && (go.IsAsset || go.m_SceneHandle == 0 || !includeInactive && !go.activeInHierarchy)) continue;
                yield return o;
            }
        }

        internal static void QueueDestroy(Object o, float t)
        {
            s_Destroy.Add(new PendingDestroy { Target = o, Time = UnityEngine.Time.time + t });
        }

        // Destroys what is due: called at the end of each frame.
        internal static void RunDestroyQueue()
        {
            float now = UnityEngine.Time.time;
            foreach (PendingDestroy p in s_Destroy.ToArray())
            {
                if (p.Time > now) continue;
                s_Destroy.Remove(p);
                if (!p.Target.m_Destroyed) DestroyNow(p.Target);
            }
        }

        internal static void DestroyNow(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = o as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !c.m_GameObject.IsAsset)
                {
                    if (mb.m_Enabled && c.m_GameObject.activeInHierarchy) Lifecycle.Call(mb, "OnDisable");
                    Lifecycle.Call(mb, "OnDestroy");
                }
                c.m_GameObject.m_Components.Remove(c);
                Kill(c);
                return;
            }
            if (o is ScriptableObject)
            {
                Lifecycle.Call(o, "OnDisable");
                Lifecycle.Call(o, "OnDestroy");
            }
            Kill(o);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool live = !go.IsAsset;
            // The tree goes inactive first, so every script in it gets OnDisable.
            if (live && go.activeInHierarchy) { go.m_ActiveSelf = false; Lifecycle.ActivationChanged(go, false); }
            Transform parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
            go.transform.m_Parent = null;
            if (live) CallOnDestroy(go);
            KillTree(go);
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Lifecycle.Call(mb, "OnDestroy");
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) CallOnDestroy(child.gameObject);
        }

        static void KillTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) KillTree(child.gameObject);
            foreach (Component c in go.m_Components.ToArray()) Kill(c);
            Kill(go);
        }

        static void Kill(Object o)
        {
            o.m_Destroyed = true;
            Unregister(o);
            MonoBehaviour mb = o as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                Invoker.Cancel(mb, null);
                Behaviours.Remove(mb);
            }
        }

        // Start for scripts not started yet, then Update (or LateUpdate) on each enabled script of an active object.
        internal static void RunMessage(string message)
        {
            // The frame loop calls this once with FixedUpdate, so every script gets exactly one
            // FixedUpdate per frame here. Unity instead runs FixedUpdate zero or more times a
            // frame on its fixed timestep.
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
                if (message == "Start")
                {
                    if (mb.m_Started) continue;
                    mb.m_Started = true;
                }
                else if (!mb.m_Started) continue;
                Lifecycle.Call(mb, message);
            }
        }

        // Every live script, for OnApplicationPause/Focus/Quit.
        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
                if (arg == null) Lifecycle.Call(mb, message);
                else if (Lifecycle.Find(mb.GetType(), message, true) != null) Lifecycle.CallWith(mb, message, arg);
            }
        }

        // Forgets every object (they all compare equal to null afterwards), with no callback.
        internal static void Clear()
        {
            foreach (Object o in new List<Object>(s_All.Values)) o.m_Destroyed = true;
            s_All.Clear();
            Behaviours.Clear();
            s_Destroy.Clear();
            s_NextFrame.Clear();
            Coroutines.Clear();
            Invoker.Clear();
        }
    }
}
