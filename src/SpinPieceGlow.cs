/*
 * Plays the glow burst on a wheel slice once the slice is shown. The coroutine builds a DOTween
 * sequence: it scales up to 2.5 over 0.75 seconds with an OutBack overshoot, then fades the glow
 * to transparent over 0.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class SpinPieceGlow : MonoBehaviour
{


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void PlayGlowEffect()
    {
        gameObject.SetActive(true);
        // The coroutine is started by its name as a string, so renaming it breaks this call.
        StartCoroutine("GlowAnimationCoroutine");
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    IEnumerator GlowAnimationCoroutine() {

        Sequence GFFGlowSequence = DOTween.Sequence();
        Tweener tweener = transform.DOScale(2.5f, .75f).SetEase(Ease.OutBack);
        GFFGlowSequence.Append(tweener);
        Tweener tweenerTwo = GlowImage.DOFade(0, 0.5f);
        GFFGlowSequence.Append(tweenerTwo);
        GFFGlowSequence.Play();
        // The coroutine ends after one frame; the sequence keeps playing on its own.
        yield return null;
    }
}
