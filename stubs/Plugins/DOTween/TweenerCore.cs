// Stand-in for DOTween (DG.Tweening): TweenerCore, a tween of one value read and written through a getter and a setter, from its start to its end value.
using System;

namespace DG.Tweening.Core
{
    public class TweenerCore<T> : Tweener
    {
        internal readonly DOGetter<T> getter;
        internal readonly DOSetter<T> setter;
        internal T startValue;
        internal T endValue;
        internal bool isFrom;

        // The value at eased progress k (0..1, beyond for Back/Elastic) between start and end.
        private readonly Func<T, T, float, T> evaluate;
        // start + change, for SetRelative; null where relative has no meaning.
        private readonly Func<T, T, T> add;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.evaluate = evaluate;
            this.add = add;
            ease = DOTween.defaultEaseType;
        }

        internal override void Startup()
        {
            if (isFrom)
                return;
            startValue = getter();
            if (isRelative && add != null)
                endValue = add(startValue, endValue);
        }

        internal override void SetFrom(bool relative)
        {
            T current = getter();
            T from = relative && add != null ? add(current, endValue) : endValue;
            endValue = current;
            startValue = from;
            isFrom = true;
            started = false;
            setter(from);
        }

        internal override void ApplyAt(float position, int loop)
        {
            float p = loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - position : position;
            float k = duration > 0f ? EaseCurves.Evaluate(ease, p / duration) : 1f;
            if (duration <= 0f && loopType == LoopType.Yoyo && loop % 2 == 1)
                k = 0f;
            setter(evaluate(startValue, endValue, k));
        }
    }
}
