// Stand-in for the Unity engine: the coroutine scheduler (nested IEnumerators, waits, stop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(owner, routine, methodName);
            Running.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until its next wait.
        internal static void Step(Coroutine co)
        {
            co.m_Wait = null;
            co.m_ResumeTime = -1f;
            co.m_EndOfFrame = false;
            co.m_LastStepFrame = Time.frameCount;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object current = top.Current;
                if (current == null) return;
                if (current is WaitForSeconds) { co.m_ResumeTime = Time.time + ((WaitForSeconds)current).m_Seconds; return; }
                if (current is WaitForEndOfFrame) { co.m_EndOfFrame = true; return; }
                if (current is IEnumerator) { co.m_Stack.Push((IEnumerator)current); continue; }
                Coroutine inner = current as Coroutine;
                if (inner != null) { if (inner.m_Done) continue; co.m_Wait = inner; return; }
                AsyncOperation op = current as AsyncOperation;
                if (op != null) { if (op.isDone) continue; co.m_Wait = op; return; }
                return; // anything else waits one frame
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            Running.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_Done) return false;
            // A coroutine is dropped only when this check finds its owner destroyed or its object
            // inactive. So one whose object is deactivated and reactivated between two checks
            // keeps running in this stub, whereas in Unity deactivating the GameObject stops its
            // coroutines at once.
            if (co.m_Owner == null || !co.m_Owner.gameObject.activeInHierarchy) { Finish(co); return false; }
            if (endOfFrame) return co.m_EndOfFrame;
            if (co.m_EndOfFrame || co.m_LastStepFrame >= Time.frameCount) return false;
            if (co.m_ResumeTime >= 0f) return Time.time >= co.m_ResumeTime;
            Coroutine inner = co.m_Wait as Coroutine;
            if (inner != null) return inner.m_Done;
            AsyncOperation op = co.m_Wait as AsyncOperation;
            if (op != null) return op.isDone;
            return true;
        }

        // Resumes every coroutine whose wait is over (after Update, or at the end of the frame).
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in Running.ToArray())
                if (Ready(co, endOfFrame)) Step(co);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in Running.ToArray())
                if (co.m_Owner == owner && co.m_Root == routine) Finish(co);
        }
        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == owner) Finish(routine);
        }
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in Running.ToArray())
                if (co.m_Owner == owner && co.m_MethodName == methodName) Finish(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in Running.ToArray())
                if (ReferenceEquals(co.m_Owner, owner)) Finish(co);
        }
        internal static void Clear()
        {
            foreach (Coroutine co in Running.ToArray()) Finish(co);
        }
    }
}
