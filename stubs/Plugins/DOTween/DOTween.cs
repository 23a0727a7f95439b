// Stand-in for DOTween (DG.Tweening): DOTween, the entry point (To, ToAlpha, Sequence, Shake, Kill/Play/Pause by target or id) and the hidden runner that advances every playing tween each frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static Ease defaultEaseType = Ease.OutQuad;

        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent runner;

        // The game's settings call: recycling, safe mode and logging change nothing here.
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // Returns nothing here, whereas DOTween's Init returns an IDOTweenInit for chained
            // settings such as SetCapacity; this call only makes sure the runner exists.
            EnsureRunner();
        }

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b));
        }

        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Register(new TweenerCore<int>(getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * (double)k), (a, b) => a + b));
        }

        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Register(new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b));
        }

        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Register(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b));
        }

        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Register(new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b));
        }

        // Only the alpha moves; the other channels stay as they are when the tween runs.
        public static TweenerCore<Color> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            DOSetter<Color> alphaOnly = c =>
            {
                Color current = getter();
                current.a = c.a;
                setter(current);
            };
            Color end = new Color(0f, 0f, 0f, endValue);
            return Register(new TweenerCore<Color>(() => getter(), alphaOnly, end, duration,
                (a, b, k) => new Color(0f, 0f, 0f, a.a + (b.a - a.a) * k), (a, b) => new Color(0f, 0f, 0f, a.a + b.a)));
        }

        // Shakes the value around where it starts, in `vibrato` moves a second that shrink to
        // nothing, and ends where it started.
        public static TweenerCore<Vector3> Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato = 10, float randomness = 90f, bool ignoreZAxis = true)
        {
            return Shake(getter, setter, duration, new Vector3(strength, strength, ignoreZAxis ? 0f : strength), vibrato, randomness);
        }

        internal static TweenerCore<Vector3> Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness)
        {
            // The randomness argument is taken but never read. Each move draws every axis on its
            // own within plus or minus strength times the fade. DOTween instead uses randomness (0
            // to 180) as the angle by which each move may turn from the last, and 0 there shakes
            // along a single direction.
            int moves = Math.Max(1, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[moves + 1];
            for (int i = 0; i < moves; i++)
            {
                float fade = 1f - (float)i / moves;
                offsets[i] = new Vector3(
                    strength.x * fade * UnityEngine.Random.Range(-1f, 1f),
                    strength.y * fade * UnityEngine.Random.Range(-1f, 1f),
                    strength.z * fade * UnityEngine.Random.Range(-1f, 1f));
            }
            offsets[moves] = Vector3.zero;
            TweenerCore<Vector3> shake = new TweenerCore<Vector3>(getter, setter, Vector3.zero, duration, (start, unused, k) =>
            {
                float at = k * moves;
                int i = Math.Min((int)at, moves - 1);
                return start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], at - i);
            }, null);
            shake.ease = Ease.Linear;
            return Register(shake);
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        // Kills every tween whose target or id is `targetOrId`; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                t.Kill(complete);
                count++;
            }
            return count;
        }

        public static int Play(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (!t.playing)
                {
                    t.playing = true;
                    count++;
                }
            }
            return count;
        }

        public static int Pause(object targetOrId)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (t.playing)
                {
                    t.playing = false;
                    count++;
                }
            }
            return count;
        }

        public static bool IsTweening(object targetOrId)
        {
            // Only playing, unfinished tweens count here, so a paused tween gives false. DOTween's
            // IsTweening by default counts any active tween, and checks playing only when
            // alsoCheckIfIsPlaying is true, an argument this stub lacks.
            foreach (Tween t in Matching(targetOrId))
                if (t.playing && !t.complete)
                    return true;
            return false;
        }

        private static List<Tween> Matching(object targetOrId)
        {
            List<Tween> found = new List<Tween>();
            if (targetOrId == null)
                return found;
            foreach (Tween t in tweens.ToArray())
                if (t.active && (Equals(targetOrId, t.target) || Equals(targetOrId, t.id)))
                    found.Add(t);
            return found;
        }

        internal static T Register<T>(T tween) where T : Tween
        {
            EnsureRunner();
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tweens.Remove(tween);
        }

        // The runner is made on first use and kept across scenes. When the engine has been reset
        // (its objects forgotten), the tweens of the old world go with it.
        private static void EnsureRunner()
        {
            if (runner != null)
                return;
            tweens.Clear();
            GameObject go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<DOTweenComponent>();
        }

        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null)
                    continue;
                // As DOTween's safe mode does: a tween whose target object was destroyed is killed.
                UnityEngine.Object unityTarget = t.target as UnityEngine.Object;
                if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
                {
                    t.Kill(false);
                    continue;
                }
                try
                {
                    t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween failed and was killed: " + e.Message);
                    t.Kill(false);
                }
            }
        }
    }

    // The hidden object that drives the tweens from the frame loop.
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
