// Stand-in for DOTween (DG.Tweening): the UI shortcut tweens (CanvasGroup and Graphic alpha, Graphic colour, Slider value, RectTransform anchored position and size).
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);
        }

        // Image, RawImage, Text and the other graphics.
        public static TweenerCore<Color> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float> DOValue(this Slider target, float endValue, float duration)
        {
            return DOTween.To(() => target.value, x => target.value = x, endValue, duration).SetTarget(target);
        }

        /// <summary>
        /// Unlike DOTween's DOAnchorPos, DOSizeDelta and DOValue, these take no snapping argument,
        /// so the values are never rounded to whole numbers.
        /// </summary>
        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration).SetTarget(target);
        }
    }
}
