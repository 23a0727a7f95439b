/*
 * Shows a resource count in a label and an optional slider, with a scale pulse when it rises, a
 * tween callback that redraws on decreases, and a sound cue. ManualUpdate stores the new quantity
 * in currentQuantity first, so GetProgress and the tween callback read that shared field.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFResourcesBar : MonoBehaviour
{
    public virtual void ManualUpdate(int _quantity, bool _instantaneous = false)
    {
        int previousQuantity = currentQuantity;
        currentQuantity = _quantity;
        label.text = _quantity.ToString();

        // During a scene transition the running tween is dropped and no new tween starts below.
        if (SceneLoader.ScemeTransitionRunning)
        {
            tweener.Kill();
            tweener = null;
        }

        if (_quantity >= previousQuantity)
        {
            if (bar != null)
            {
                bar.value = GetProgress();
            }

            if (!SceneLoader.ScemeTransitionRunning)
            {
                // Completing the previous tween first lets a new pulse start from the resting
                // scale instead of compounding.
                if (tweener != null) { tweener.Complete(); }

                if (!_instantaneous)
                {
                    // Two yoyo loops of 0.15s grow to 1.2x and return, e.g. 1.0 to 1.2 and back to
                    // 1.0 over 0.3s.
                    tweener = transform.DOScale(transform.localScale * 1.2f, 0.15f).SetLoops(2, LoopType.Yoyo);
                }
            }
        }
        else
        {
            if (bar != null)
            {
                bar.value = GetProgress();
            }

            if (!SceneLoader.ScemeTransitionRunning)
            {
                if (tweener != null) { tweener.Complete(); }

                if (!_instantaneous)
                {
                    tweener = DOTween.To(() => currentQuantity, x => currentQuantity = x, _quantity, 0.15f).OnUpdate(OnTweenUpdateForDecrease);
                }
            }
        }

        // No sound for instantaneous updates or within half a second of a scene load.
        if (!_instantaneous && SceneLoader.TimeSinceLastSceneLoad > 0.5f)
        {
            SoundManager.Instance.Play2DSound(increaseStep, Random.Range(0.9f, 1.1f), SoundManager.SoundMangerAudiomixers.INTERFACE);
        }
    }

    private void OnTweenUpdateForDecrease()
    {
        label.text = currentQuantity.ToString();

        if (bar != null)
        {
            bar.value = GetProgress();
        }
    }

    protected virtual float GetProgress()
    {
        // The float cast avoids integer division, so 30 of a capacity of 120 gives 0.25.
        return (float)currentQuantity / GFFResourcesManager.Instance.GetMaxCapacity(type);
    }
}
