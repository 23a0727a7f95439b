/*
 * Receives animation events: it plays the effects container on a passed object against this
 * object, and raises a die event.
 */
using UnityEngine;

public class AnimationFXListener : MonoBehaviour
{
    public event System.Action OnDieEvent;
    public void FXEvent(GameObject _fxContainer)
    {
        AnimationEventFXContainer fxContainer = _fxContainer.GetComponent<AnimationEventFXContainer>();
        if(fxContainer != null)
        {
            fxContainer.Play(transform);
        }
    }

    public void DieEvent()
    {
        OnDieEvent?.Invoke();
    }
}
