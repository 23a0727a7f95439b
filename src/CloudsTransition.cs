/*
 * Runs a scene transition whose completion callbacks are held until one of two end notifications
 * arrives. Enter and Exit each store the callback and set the phase flag, and only the
 * notification that matches that phase invokes it. Exit fires the animator's Exit trigger at once
 * only when exitOnLoaded is set.
 */
using System;
using UnityEngine;

public partial class CloudsTransition : SceneTransition {
    public Animator cloudsAnimator;
    private bool entering;
    private Action cachedCalback;

    public override void Enter(Action _callback, string[] _levels)
    {
        base.Enter(_callback, _levels);

        entering = true;

        cachedCalback = _callback;
    }

    public void EnterAnimationEnds()
    {
        if(entering)
            cachedCalback();
    }

    public void ExitAnimationEnds()
    {
        if(!entering)
            cachedCalback();
    }

    public override void Exit(Action _callback)
    {
        cachedCalback = _callback;
        entering = false;

        if(exitOnLoaded)
            EndLoadingScreen(); 
    }

    //---------------------------------------------------------------------------------------------------
    // LOADING SCREEN CONTROL

    public override void EndLoadingScreen()
    {
        base.EndLoadingScreen();

        cloudsAnimator.SetTrigger("Exit");
    }
}
