using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Loading transition that fades in between levels.
/// </summary>
public class FadeSceneTransition : SceneTransition
{
    static bool firstTime = true;
    private void Awake()
    {
        canvasGr = GetComponent<CanvasGroup>();
        if (!firstTime)
            return;
        firstTime = false;
    }

    public override void Enter(Action _callback, string[] _levels)
    {
        // An already opaque screen skips the fade and calls back at once, so a repeated Enter
        // never restarts the tween.
        if (canvasGr.alpha != 1)
        {
            canvasGr.alpha = 0f;
            canvasGr.DOFade(1f, 0.5f).OnComplete(() =>
            {
                _callback();
            });
        }
        else
        {
            _callback();
        }
    }

    public override void Exit(Action _callback)
    {
        // Stored so EndLoadingScreen calls it back once the screen is uncovered.
        cachedCallback = _callback;
        if (exitOnLoaded)
            EndLoadingScreen();
    }

    public override void EndLoadingScreen()
    {
        canvasGr.alpha = 0f;
        cachedCallback?.Invoke();
    }
}
