// Stand-in for Camera Path Animator: Play moves nothing (no path data here) and reports the animation finished after its animation time.
using System.Collections;
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public delegate void AnimationFinishedEventHandler();
    public delegate void AnimationCustomEventHandler(string eventName);

    public event AnimationFinishedEventHandler AnimationFinishedEvent;
    public event AnimationCustomEventHandler AnimationCustomEvent;

    // The object the path would move (the camera).
    public Transform animationObject;

    // Seconds the path takes to play.
    public float animationTime = 1f;

    public void Play()
    {
        StartCoroutine(PlayPath());
    }

    private IEnumerator PlayPath()
    {
        yield return new WaitForSeconds(animationTime);
        if (AnimationFinishedEvent != null)
            AnimationFinishedEvent();
    }
}

// The path itself; paths can be chained.
public class CameraPath : MonoBehaviour
{
    public CameraPath nextPath;
}
