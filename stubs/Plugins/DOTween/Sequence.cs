// Stand-in for DOTween (DG.Tweening): Sequence, a timeline of nested tweens, intervals and callbacks played as one tween.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastAppendAt;
        // Where the timeline stood at the last update of this loop, so callbacks fire once each.
        private float lastTime = -1f;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Add(float at, Tween tween)
        {
            if (tween == null)
                return;
            DOTween.Remove(tween);
            tween.parent = this;
            tween.playing = true;
            items.Add(new Item { at = at, tween = tween });
            if (at + tween.SpanInParent > duration)
                duration = at + tween.SpanInParent;
        }

        internal void Append(Tween tween)
        {
            lastAppendAt = duration;
            Add(duration, tween);
        }

        /// <summary>
        /// Joins at the start of the last Append or Insert only, because AppendInterval and
        /// InsertCallback leave lastAppendAt as it is. DOTween joins at the time of the last tween,
        /// callback or interval added.
        /// </summary>
        internal void Join(Tween tween)
        {
            Add(lastAppendAt, tween);
        }

        internal void Insert(float at, Tween tween)
        {
            lastAppendAt = at;
            Add(at, tween);
        }

        internal void AppendInterval(float interval)
        {
            duration += interval;
        }

        internal void InsertCallback(float at, TweenCallback callback)
        {
            items.Add(new Item { at = at, callback = callback });
            if (at > duration)
                duration = at;
        }

        internal override void Startup()
        {
        }

        internal override void ApplyAt(float position, int loop)
        {
            float p = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - position : position;
            float time = duration > 0f ? EaseCurves.Evaluate(ease, p / duration) * duration : 0f;
            bool forward = time >= lastTime;
            bool fire = forward && nestedCallbacks;
            foreach (Item item in items.ToArray())
            {
                if (!active)
                    return;
                if (item.tween != null)
                {
                    float local = time - item.at - item.tween.delay;
                    // Not reached yet, or finished and passed: left as it is.
                    if (!item.tween.started && local < 0f || forward && item.tween.complete && local >= item.tween.FullDuration)
                        continue;
                    item.tween.Goto(local, fire);
                }
                else if (fire && item.at <= time && item.at > lastTime)
                {
                    Fire(item.callback);
                }
            }
            lastTime = time;
        }

        internal override void OnLoopRestart()
        {
            if (loopType == LoopType.Yoyo)
                return;
            lastTime = -1f;
            // Last first, so where several tweens share a target the earliest start value stays.
            for (int i = items.Count - 1; i >= 0; i--)
                    if (items[i].tween != null)
                        items[i].tween.Rewind();
        }

        internal override void KillNested()
        {
            foreach (Item item in items)
                if (item.tween != null)
                    item.tween.Kill(false);
        }
    }
}
