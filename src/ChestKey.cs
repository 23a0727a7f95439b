/*
 * Staggers a key's entrance with a DOTween delay, then shows it with sound and particles and runs
 * a callback; ConsumeKey plays a sound and hides it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public partial class ChestKey : MonoBehaviour
{
    private void Awake()
    {
        appearParticles.gameObject.SetActive(false);
    }

    public void Appear(int _index, Action _callback)
    {
        appearSequence = DOTween.Sequence();
        gameObject.SetActive(false);

        // Index 3 waits 0.6 seconds, so keys appear one after another.
        appearSequence.AppendInterval(_index * 0.2f);

        appearSequence.OnComplete(() =>
        {
            SoundManager.Instance.Play2DSound(appearClip, SoundManager.SoundMangerAudiomixers.SFXMenus);

            // The sound still plays, but showing and the callback are skipped if the object was
            // destroyed during the delay.
            if (this != null)
            {
                gameObject.SetActive(true);

                appearParticles.gameObject.SetActive(true);

                _callback.Invoke();
            }
        });
    }

    public void ConsumeKey()
    {
        if (this == null)
        {
            return;
        }

        SoundManager.Instance.Play2DSound(consumeKey, SoundManager.SoundMangerAudiomixers.SFXMenus);

        gameObject.SetActive(false);
    }
}
