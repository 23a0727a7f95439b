// Stand-in for DOTween (DG.Tweening): Ease and the easing curves (progress 0..1 in, eased progress out).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only a subset of DOTween's eases and lacks its Unset member ahead of Linear, so the
    /// numeric values differ: Linear is 0 here but 1 in DOTween.
    /// </summary>
    public enum Ease
    {
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic,
        InQuart, OutQuart,
        InQuint, OutQuint,
        InExpo, OutExpo,
        OutCirc,
        OutElastic,
        InBack, OutBack,
        OutBounce
    }

    internal static class EaseCurves
    {
        private const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (float)Math.Pow(1f - t, 3);
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                case Ease.OutBounce: return Bounce(t);
                default: return t;
            }
        }

        private static float Bounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
