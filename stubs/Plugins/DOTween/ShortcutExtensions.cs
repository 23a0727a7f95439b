// Stand-in for DOTween (DG.Tweening): the shortcut tweens on engine objects (Transform moves, scales, rotations, punches and shakes; Camera field of view; Material colour, alpha and floats; SpriteRenderer alpha) and DOKill.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static TweenerCore<float> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
        }

        private static TweenerCore<Vector3> Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, x => target.position = Snap(x, snapping), endValue, duration);
        }

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration);
        }

        /// <summary>
        /// Takes no snapping argument, unlike DOTween's DOLocalMoveX.
        /// </summary>
        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = snapping ? Mathf.Round(y) : y;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        // Fast turns the shortest way to the end rotation; FastBeyond360 turns through the euler
        // angles as given (360 is a whole turn); LocalAxisAdd turns by the given angles about the
        // target's own axes, on top of where it starts.
        private static Tweener Rotate(Transform target, DOGetter<Quaternion> get, DOSetter<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.Fast)
                return DOTween.Register(new TweenerCore<Quaternion>(get, set, Quaternion.Euler(endValue), duration, Quaternion.SlerpUnclamped, null)).SetTarget(target);
            if (mode == RotateMode.FastBeyond360)
                return Vector(target, () => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration);
            Quaternion from = Quaternion.identity;
            return Vector(target, () =>
            {
                from = get();
                return Vector3.zero;
            }, v => set(from * Quaternion.Euler(v)), endValue, duration);
        }

        // Swings the scale out by `punch` and back, `vibrato` times, ending where it started;
        // elasticity (0..1) is how far each swing goes back past the start.
        public static TweenerCore<Vector3> DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // The sine makes vibrato half-swings whatever the duration. DOTween scales the count
            // by duration instead: vibrato 10 over 0.5 seconds gives 10 half-swings here but about
            // 5 moves in DOTween.
            int swings = Math.Max(1, vibrato);
            TweenerCore<Vector3> t = new TweenerCore<Vector3>(() => target.localScale, x => target.localScale = x, punch, duration, (start, p, k) =>
            {
                float wave = Mathf.Sin(k * Mathf.PI * swings);
                if (wave < 0f)
                    wave *= Mathf.Clamp01(elasticity);
                return start + p * (wave * (1f - k));
            }, null);
            t.ease = Ease.Linear;
            return DOTween.Register(t).SetTarget(target);
        }

        public static TweenerCore<Vector3> DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            // Here randomness has no effect (see DOTween.Shake in this stub), and the shake always
            // fades out, whereas DOTween's DOShakePosition takes a fadeOut argument.
            return DOTween.Shake(() => target.position, x => target.position = Snap(x, snapping), duration, strength, vibrato, randomness).SetTarget(target);
        }

        public static TweenerCore<float> DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Float(target, () => target.fieldOfView, x => target.fieldOfView = x, endValue, duration);
        }

        public static TweenerCore<Color> DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Color> DOFade(this Material target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Float(target, () => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration);
        }

        public static TweenerCore<Color> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
        }

        // Kills the tweens made on this object; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
