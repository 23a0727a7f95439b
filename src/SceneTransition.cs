using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base class for scene transition.
/// </summary>
public abstract partial class SceneTransition : MonoBehaviour
{
    public virtual void Enter(Action _callback, string[] _levels)
    {
        StartCoroutine(DelayedSoundPlay(soundClipEnter, soundDelayOn));
    }

    public virtual void EndLoadingScreen()
    {
        StartCoroutine(DelayedSoundPlay(soundClipExit, soundDelayOff));
    }

    public void SetProgress(float _progress)
    {
        if (filledProgress != null)
        {
        }
    }

    IEnumerator DelayedSoundPlay(AudioClip _clip, float _delay)
    {
        // The delay always elapses even with no clip, so the coroutine lives at least this long.
        yield return new WaitForSeconds(_delay);
        if (_clip != null)
        {
            // Sound goes through the UI mixer group.
            SoundManager.Instance.Play2DSound(_clip, audioMixer: SoundManager.SoundMangerAudiomixers.aud_mixer_ui);
        }
    }
}
