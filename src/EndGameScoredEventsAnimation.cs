/*
 * Plays the end-of-match score reveal. It writes the signed score, then builds a sequence in which
 * the background fades in. Next the cup shrinks from 1.5x scale while fading in, then the score
 * label bounces down from 1.5x while fading in. Finally the background moves to destinationAnchor
 * and shrinks. Durations and the delay come from inspector fields. When the cup finishes scaling,
 * a sound plays and particles are emitted at the cup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class EndGameScoredEventsAnimation : EndGameWindowAnimationForMatchType
{
    public Image scoresBackground;
    public AudioClip appearSound;
    public ParticleSystem appearParticles;

    public float cupFadeInTime;
    public Image cupImage;
    public float cupScaleTime;
    public float delay;
    public Transform destinationAnchor;
    public float fadeInTime;
    public float finalTweenTime;
    public float scoresFadeInTime;
    public Text scoresLabel;
    public float scoresScaleTime;

    public override Sequence CustomAnimation(MatchResult _result)
    {
        gameObject.SetActive(true);

        // A score of 0 shows "+0", and -3 shows "-3".
        if (_result.m_score >= 0)
        {
            scoresLabel.text = string.Format("+{0}", _result.m_score);
        }
        else
        {
            scoresLabel.text = _result.m_score.ToString();
        }

        Sequence finalSequence = DOTween.Sequence();

        // Tweening alpha to 0 with From() makes the image start transparent and fade up to its
        // current alpha.
        Tweener backgroundFadeInTween = DOTween.ToAlpha(() => scoresBackground.color, (x) => scoresBackground.color = x, 0, fadeInTime).From();
        Tweener cupFadeInTween = DOTween.ToAlpha(() => cupImage.color, (x) => cupImage.color = x, 0, cupFadeInTime).From();
        // The target is 1.5x the scale read now, so with From() a scale of 1 starts at 1.5 and
        // settles back to 1.
        Tween cupScaleIn = DOTween.To(() => cupImage.transform.localScale, (x) => cupImage.transform.localScale = x,
            cupImage.transform.localScale * 1.5f, cupScaleTime).From().SetEase(Ease.OutQuart).SetDelay(delay);

        cupScaleIn.OnComplete(() =>
        {
            SoundManager.Instance.Play2DSound(appearSound);
            ParticleSystemManager.Instance.Emit(appearParticles.gameObject, cupImage.transform.position, true);
        });

        Tweener scoreFadeInTween = DOTween.ToAlpha(() => scoresLabel.color, (x) => scoresLabel.color = x, 0, scoresFadeInTime).From();
        Tween scoreScaleIn = DOTween.To(() => scoresLabel.transform.localScale,
            (x) => scoresLabel.transform.localScale = x, scoresLabel.transform.localScale * 1.5f, scoresScaleTime).
            From().SetEase(Ease.OutBounce).SetDelay(delay);

        Tween moveBackgroundTween = DOTween.To(() => scoresBackground.transform.position,
            (x) => scoresBackground.transform.position = x, destinationAnchor.position, finalTweenTime);
        // The end scale is absolute: the background always ends at 0.7, whatever its starting
        // scale.
        Tween resizeBackgroundTween = DOTween.To(() => scoresBackground.transform.localScale,
            (x) => scoresBackground.transform.localScale = x, Vector3.one * 0.7f, finalTweenTime);

        // Append places a tween after everything before it, and Join runs a tween alongside the
        // last appended one, giving four steps: background, cup, score, then move-and-shrink.
        finalSequence.Append(backgroundFadeInTween);
        finalSequence.Append(cupScaleIn);
        finalSequence.Join(cupFadeInTween);

        finalSequence.Append(scoreScaleIn);
        finalSequence.Join(scoreFadeInTween);

        finalSequence.Append(moveBackgroundTween);
        finalSequence.Join(resizeBackgroundTween);

        return finalSequence;
    }
}
