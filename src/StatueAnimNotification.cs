/*
 * Notifies OnComplete subscribers when an animation completes, and does nothing if there are none.
 */
using UnityEngine;

public class StatueAnimNotification : MonoBehaviour {
    public delegate void OnAnimationComplete();
    public event OnAnimationComplete OnComplete;

   void AnimationCompleted()
    {
        if (OnComplete != null)
        {
            OnComplete();
        }
    }
	
}
