// Stand-in for DOTween (DG.Tweening): controlling a tween once made (Kill, Complete, Play, Pause, Restart, state queries, waiting for it in a coroutine).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
                t.Kill(complete);
        }

        // Jumps to the end, firing the tween's own callbacks (and, withCallbacks, those inside a
        // sequence); an endless loop is left as it is.
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t != null)
                t.CompleteNow(withCallbacks);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
                t.playing = true;
            return t;
        }

        public static void Pause<T>(this T t) where T : Tween
        {
            if (t != null)
                t.playing = false;
        }

        // Back to the start (its delay too) and playing again.
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active)
                return;
            t.Rewind();
            t.playing = true;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing && !t.complete;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null)
                return 0f;
            return includeLoops ? (t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops) : t.duration;
        }

        // Time played past the delay, over all its loops.
        public static float Elapsed(this Tween t)
        {
            return t == null ? 0f : t.elapsed;
        }

        // Loops finished so far (within OnStepComplete, the one just finished counts).
        public static int CompletedLoops(this Tween t)
        {
            return t == null ? 0 : t.CompletedLoops;
        }

        // For `yield return tween.WaitForCompletion();`: waits while the tween is alive and not complete.
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTween(() => t != null && t.active && !t.complete);
        }

        // Waits until the tween has started (its delay over), or is gone.
        public static CustomYieldInstruction WaitForStart(this Tween t)
        {
            return new WaitForTween(() => t != null && t.active && !t.started);
        }

        private sealed class WaitForTween : CustomYieldInstruction
        {
            private readonly System.Func<bool> waiting;

            public WaitForTween(System.Func<bool> waiting)
            {
                this.waiting = waiting;
            }

            public override bool keepWaiting
            {
                get { return waiting(); }
            }
        }
    }
}
