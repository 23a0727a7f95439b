// Stand-in for DOTween (DG.Tweening): Tween, the timeline every tween and sequence shares (delay, loops, ease, callbacks), advanced by the DOTween runner each frame.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public enum LogBehaviour { ErrorsOnly }

    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool isRelative;
        internal Sequence parent;

        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;

        private float delayElapsed;
        internal float elapsed;
        private int loopIndex;

        // Whether the callbacks inside a sequence fire as it is moved now (off while it is
        // completed without them).
        internal bool nestedCallbacks = true;
        private bool muteNested;

        // Captures the start values (a tweener reads its target here).
        internal abstract void Startup();

        // Sets the target to where the tween stands `position` seconds into loop `loop`.
        internal abstract void ApplyAt(float position, int loop);

        // Loops as they run inside a sequence: an endless loop there plays once.
        internal int PlayedLoops { get { return loops < 0 && parent != null ? 1 : loops; } }

        internal float FullDuration { get { return PlayedLoops < 0 ? float.PositiveInfinity : duration * PlayedLoops; } }

        // Time the tween takes inside a sequence, its delay included.
        internal float SpanInParent { get { return delay + FullDuration; } }

        internal int CompletedLoops { get { return complete ? Math.Max(PlayedLoops, 1) : loopIndex; } }

        // A frame of the runner: the delay first, then the timeline.
        internal void Advance(float dt)
        {
            if (!active || !playing || complete)
                return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                    return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            Goto(elapsed + dt, true);
        }

        // Moves to `time` seconds past the delay; callbacks fire for what is passed going forward.
        internal void Goto(float time, bool fireCallbacks)
        {
            if (!active)
                return;
            if (!started)
            {
                started = true;
                Startup();
                if (fireCallbacks)
                    Fire(onStart);
            }
            float full = FullDuration;
            bool done = PlayedLoops >= 0 && (time >= full || duration <= 0f);
            if (time < 0f)
                time = 0f;
            if (done)
                time = full;
            int loop;
            float position;
            if (done)
            {
                loop = Math.Max(PlayedLoops, 1) - 1;
                position = duration;
            }
            else
            {
                loop = duration > 0f ? (int)(time / duration) : 0;
                position = time - loop * duration;
            }
            bool forward = time >= elapsed;
            nestedCallbacks = fireCallbacks && !muteNested;
            // Loops passed over in one step are finished first, so their ends are applied and
            // their step callbacks fire in order.
            while (forward && loopIndex < loop)
            {
                ApplyAt(duration, loopIndex);
                loopIndex++;
                if (fireCallbacks)
                {
                    Fire(onStepComplete);
                }
                OnLoopRestart();
            }
            loopIndex = loop;
            elapsed = time;
            ApplyAt(position, loop);
            if (fireCallbacks)
                Fire(onUpdate);
            if (!done)
            {
                complete = false;
                return;
            }
            if (complete)
                return;
            complete = true;
            if (fireCallbacks)
            {
                Fire(onStepComplete);
                Fire(onComplete);
            }
            if (autoKill && parent == null)
                Kill(false);
        }

        // A sequence replays its content on each new loop.
        internal virtual void OnLoopRestart()
        {
        }

        internal void Rewind()
        {
            delayElapsed = 0f;
            elapsed = 0f;
            loopIndex = 0;
            complete = false;
            if (started)
                ApplyAt(0f, 0);
            OnLoopRestart();
        }

        internal void Kill(bool completeFirst)
        {
            if (!active)
                return;
            if (completeFirst)
                CompleteNow();
            active = false;
            DOTween.Remove(this);
            Fire(onKill);
            KillNested();
        }

        internal virtual void KillNested()
        {
        }

        // The tween's own callbacks fire; those inside a sequence only withCallbacks.
        internal void CompleteNow(bool withCallbacks = true)
        {
            if (!active || complete || PlayedLoops < 0)
                return;
            delayElapsed = delay;
            muteNested = !withCallbacks;
            Goto(FullDuration, true);
            muteNested = false;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        // From: the target jumps to the given value now and tweens back to where it was.
        internal abstract void SetFrom(bool relative);
    }
}
