// Stand-in for DOTween (DG.Tweening): the UI shortcut tweens (CanvasGroup alpha, RectTransform anchored position and size).
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = snapping ? new Vector2(Mathf.Round(x.x), Mathf.Round(x.y)) : x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.sizeDelta, x => target.sizeDelta = snapping ? new Vector2(Mathf.Round(x.x), Mathf.Round(x.y)) : x, endValue, duration).SetTarget(target);
        }
    }
}
