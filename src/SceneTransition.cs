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
    /// <summary>When set, the screen is uncovered as soon as the scene is loaded; otherwise it waits for EndLoadingScreen.</summary>
    public bool exitOnLoaded;
    public AudioClip soundClipEnter;
    public AudioClip soundClipExit;
    public float soundDelayOn;
    public float soundDelayOff;
    public Image filledProgress;

    protected CanvasGroup canvasGr;
    protected Action cachedCallback;

    public virtual void Enter(Action _callback, string[] _levels)
    {
        StartCoroutine(DelayedSoundPlay(soundClipEnter, soundDelayOn));
    }

    /// <summary>Called once the scene is loaded; _callback runs when the screen is uncovered.</summary>
    public virtual void Exit(Action _callback)
    {
        cachedCallback = _callback;
        if (exitOnLoaded)
            EndLoadingScreen();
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
