/*
 * Covers the screen during a scene load by fading a canvas group in and sliding a background image
 * to y 0, then reverses both to uncover it. Enter runs first; Exit stores the callback, and
 * EndLoadingScreen, at once or later, plays the reverse and then invokes it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Class for handling lodiing transition between scenes.
/// </summary>
public partial class LoadingTransition : SceneTransition
{
    public Image backGround;
    private Vector3 startingPos;

    private void Awake()
    {
        canvasGr = GetComponent<CanvasGroup>();
        canvasGr.alpha = 0;
        startingPos = backGround.rectTransform.localPosition;
    }

    public override void Enter(Action _callback, string[] _levels)
    {
        base.Enter(_callback, _levels);
        // A zero cached position is taken as unset, so it is read again before animating.
        if (startingPos == Vector3.zero)
        {
            startingPos = backGround.rectTransform.localPosition;
        }
        // A fully opaque screen counts as already covered, so the callback runs at once.
        if (canvasGr.alpha != 1)
        {
            this.StartCoroutine(FallAnimation(true, _callback));
        }
        else
        {
            _callback();
        }
    }

    IEnumerator FallAnimation(bool _entering, Action _callback)
    {
        if (_entering)
        {
            canvasGr.alpha = 0;
            canvasGr.DOFade(1, 0.5f);
            yield return new WaitForSeconds(0.55f);
        }

        // val scales the y target: entering moves the image to y 0, exiting returns it to its
        // starting y.
        int val = 0;
        if (!_entering)
            val = 1;
        backGround.rectTransform.DOLocalMove(new Vector3(startingPos.x, startingPos.y * val, startingPos.x), 0.5f).OnComplete(() =>
        {
            if (_entering)
                _callback?.Invoke();
        }).SetEase(_entering ? Ease.OutCubic : Ease.InCubic);

        if (!_entering)
        {
            // Fade-out starts 0.1 seconds into the 0.5 second slide, and the callback follows 0.55
            // seconds later.
            yield return new WaitForSeconds(0.1f);
            canvasGr.alpha = 1f;
            canvasGr.DOFade(0f, 0.5f);
            yield return new WaitForSeconds(0.55f);
            _callback?.Invoke();
        }
    }

    /// <summary>
    /// Call back to exit the transition.
    /// </summary>
    /// <param name="_callback"></param>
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
        base.EndLoadingScreen();
        this.StartCoroutine(FallAnimation(false, cachedCallback));
    }
}
