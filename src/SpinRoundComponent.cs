/*
 * Sets up one round marker in a spin-round display for the current round. Later rounds show their
 * one-based number, earlier rounds show a check mark, and the current round shows the indicator
 * along with its number. When `currentRound` is not 0, the marker for the round just finished
 * pulses its check image and the current-round marker pulses itself. Each pulse is a DOTween
 * sequence that raises the static `OnTweenFinished` event when it completes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinRoundComponent : MonoBehaviour
{
    /// <summary>
    /// This event is static, so it is shared across all instances. Every finished pulse from any
    /// marker raises it.
    /// </summary>
    public static event Action OnTweenFinished;
    
    public void ConfigureComponent(int currentRound)
    {
        if(roundIndex > currentRound)
        {
            if(indicator!=null) indicator.gameObject.SetActive(false);
            if(checkImage!=null)checkImage.gameObject.SetActive(false);
            roundNumber.text = (roundIndex+1).ToString();
            roundNumber.gameObject.SetActive(true);
        }
        else if(roundIndex < currentRound)
        {
            if(indicator!=null)indicator.gameObject.SetActive(false);
            if(checkImage!=null)checkImage.gameObject.SetActive(true);
            roundNumber.gameObject.SetActive(false);
            // Among the earlier rounds, only the one directly before the current round animates,
            // and only when `checkImage` exists.
            if(roundIndex==currentRound-1 && currentRound!=0 && checkImage!=null)
            {
                // The coroutine is started by its string name, so renaming the method requires
                // changing this string.
                StartCoroutine("PreviousRoundEffects");
            }
        }
        else
        {
             if(indicator!=null)indicator.gameObject.SetActive(true);
             if(checkImage!=null)checkImage.gameObject.SetActive(false);
             roundNumber.text = (roundIndex+1).ToString();
             roundNumber.gameObject.SetActive(true);

            if (currentRound != 0)
            {
                StartCoroutine("CurrentRoundEffects");
            }
        }
    }

    /// <summary>
    /// The tween sequence plays on its own after creation. The coroutine just yields once and ends,
    /// without waiting for the sequence.
    /// </summary>
    IEnumerator CurrentRoundEffects()
    {
        //make it bigger for a second and then come back to original size
        Sequence mySequence = DOTween.Sequence();
        // The marker grows to 1.3 over one second, then returns to 1 over half a second.
        Tween scaleTweenUp = transform.DOScale(1.3f,1f);
        mySequence.Append(scaleTweenUp);
        Tween scaleTweenDown = transform.DOScale(1f,0.5f);
        mySequence.Append(scaleTweenDown);
        mySequence.Play();
        mySequence.OnComplete(()=> {
                        if(OnTweenFinished != null)
                             OnTweenFinished();
                             });
        yield return null;  
    }

    IEnumerator PreviousRoundEffects()
    {
        Sequence mySequence = DOTween.Sequence();
        Tween scaleTweenUp = checkImage.transform.DOScale(1.2f,1f);
        mySequence.Append(scaleTweenUp);
        // The check image grows to 1.2 over one second, then settles at 0.8 rather than 1.
        Tween scaleTweenDown = checkImage.transform.DOScale(0.8f,0.5f);
        mySequence.Append(scaleTweenDown);
        mySequence.Play();
        mySequence.OnComplete(()=> {
                      if(OnTweenFinished != null)
                             OnTweenFinished();
                      });
        yield return null;  
    }
}
