using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Class to create transition from Splash to game.
/// </summary>
public class SplashToGameTransition : SceneTransition
{
    /// <summary>
    /// Call back for entering the transition.
    /// </summary>
    /// <param name="_callback"></param>
    public override void Enter(Action _callback, string[] _levels)
    {
        // No enter animation or sound; the callback runs synchronously.
        _callback();
    }
    public override void Exit(Action _callback)
    {
        cachedCallback = _callback;
        if (exitOnLoaded)
        {
            EndLoadingScreen();
        }
    }

    public override void EndLoadingScreen()
    {
        CanvasGroup canvas = GetComponent<CanvasGroup>();
        // Fades from the current alpha, whatever it is, to 0 over 0.5s.
        DOTween.To(() => { return canvas.alpha; }, x => canvas.alpha = x, 0, 0.5f).OnComplete(() =>
        {
            // Needs Exit to have run first, or the stored callback may be null.
            cachedCallback();
        });
    }
}
