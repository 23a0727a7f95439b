/*
 * Relays animation events: passes a new field of view to subscribers and tweens Time.timeScale to
 * a target value with DOTween.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public partial class AnimationCameraListener : MonoBehaviour {
    public DOGetter<float> mGetter;
    public float timeScaleChangeLength;

    #region Events
    public event System.Action<float> OnChangeFovEvent;
    public void ChangeFovEvent(float _newFov)
    {
        OnChangeFovEvent?.Invoke(_newFov);
    }

    public void TimeScaleEvent(float _newTimeScale)
    {
        if (mGetter == null)
        {
            // Created once on first use, and it reads the live value, so every tween starts from
            // the current time scale.
            mGetter = () => Time.timeScale;
        }

        DOTween.To(mGetter, (x) => Time.timeScale = x, _newTimeScale, timeScaleChangeLength);
    }
    #endregion
    
}
