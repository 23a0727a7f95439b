// Stand-in for the Unity engine: calls the script messages (Awake, OnEnable, Start, Update...) by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The most derived method of that name taking no argument, or one argument when withArg.
        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Cache.TryGetValue(type, out byName)) s_Cache[type] = byName = new Dictionary<string, MethodInfo>();
            string key = withArg ? name + "/1" : name;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && !withArg || n == 1 && withArg) { found = m; break; }
                }
                if (found != null) break;
            }
            byName[key] = found;
            return found;
        }

        internal static bool Has(Object target, string name) { return Find(target.GetType(), name, false) != null; }

        // Calls a message; an IEnumerator result runs as a coroutine. Exceptions are logged, as Unity does.
        internal static void Call(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, false);
            if (m == null) return;
            object result = Run(target, m, null);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            // Any message that returns an IEnumerator is started as a coroutine here, Awake,
            // OnEnable and Update included; Unity accepts a coroutine return only from some
            // messages such as Start and logs a script error for Update or Awake.
            if (routine != null && mb != null && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, routine, name);
        }

        // SendMessage: a method with the argument, or without it. Returns whether one was found.
        internal static bool CallWith(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, true) ?? Find(target.GetType(), name, false);
            if (m == null) return false;
            object result = Run(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !target.m_Destroyed && target.gameObject.activeInHierarchy) Coroutines.Start(target, routine, name);
            return true;
        }

        // Invoke/StartCoroutine by name: returns the method's result.
        internal static object Invoke(Object target, string name, object arg, bool argOptional)
        {
            MethodInfo m = (arg != null ? Find(target.GetType(), name, true) : null) ?? Find(target.GetType(), name, false);
            if (m == null && argOptional) m = Find(target.GetType(), name, true);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            return Run(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        static object Run(Object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        // A component comes alive on an active object: Awake, then OnEnable when enabled.
        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_Awoken) return;
            mb.m_Awoken = true;
            EngineState.Behaviours.Add(mb);
            Call(mb, "Awake");
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void EnsureAwake(MonoBehaviour mb)
        {
            if (mb.m_Awoken) return;
            mb.m_Awoken = true;
            EngineState.Behaviours.Add(mb);
            Call(mb, "Awake");
        }

        // activeInHierarchy of go (and so of its subtree) has just become `now`.
        internal static void ActivationChanged(GameObject go, bool now)
        {
            if (go.IsAsset) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (now)
                {
                    if (!mb.m_Awoken) Awaken(mb);
                    else if (mb.m_Enabled) Call(mb, "OnEnable");
                }
                else if (mb.m_Awoken)
                {
                    if (mb.m_Enabled) Call(mb, "OnDisable");
                    Coroutines.StopAll(mb);
                }
                if (go.activeInHierarchy != now) return;
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeSelf && !child.m_Destroyed) ActivationChanged(child.gameObject, now);
        }
    }
}
