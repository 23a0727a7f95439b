/*
 * Drives two training sliders with DOTween. Initialize decides which sliders are visible from the
 * fighter's training count and whether a training loss is near, then hands off to BarsAnimation.
 * When a loss is near, it chains tweens on one shared sequence field, so calls made in quick
 * succession play one after another. Otherwise it moves only the front slider and fires any sound
 * and particles at once. Awake must run first so that the sequence field is not null.
 */
using DG.Tweening;
using UnityEngine;

public partial class TrainingProgressSlider : MonoBehaviour
{
    
    void Awake()
    {
        trainingBars = DOTween.Sequence();
    }

    public void Initialize(CityFighter _fighter,
        bool animation = false, 
        Ease animationEase = Ease.InExpo,
        GameObject particles = null, 
        AudioClip sound = null)
    {
        // The front bar is hidden at zero training and shown for any positive count.
        trainFrontSlider.gameObject.SetActive(_fighter.Data.training > 0);
        
        var traininglossNear = _fighter.IsTrainingLossNear();
        trainBackSlider.gameObject.SetActive(traininglossNear);
        
         BarsAnimation(_fighter, traininglossNear, animation, animationEase, particles, sound);
    }
    
        
    public void BarsAnimation(
            CityFighter _fighter,
            bool traininglossNear,
            bool animation,
            Ease animationEase,
        GameObject particles = null, 
        AudioClip sound = null)
    {
        if (traininglossNear)
        {
            if (trainingBars != null)
            {
                // A started sequence takes no new steps, so each call builds a fresh one that waits
                // for what remains of the previous one, so repeated calls queue rather than replace.
                var previousBars = trainingBars;
                // The old sequence is not killed here, so any remaining part of it keeps playing
                // while the new one waits it out.
                trainingBars = DOTween.Sequence();
                // A finished or killed sequence is inactive, so the new one starts at once instead
                // of waiting a stale length.
                if (previousBars.IsActive())
                {
                    trainingBars.AppendInterval(previousBars.Duration() - previousBars.Elapsed());
                }
                // The back bar moves to the full count first. The front bar is joined at the
                // callback, so it drops to one less only once the back bar has arrived. For
                // example, training 4 gives back 4, then front 3.
                trainingBars
                    .Append(trainBackSlider.DOValue(_fighter.Data.training, .5f)
                        .SetEase(animationEase))
                        .AppendCallback(() =>
                        {
                            if (sound != null)
                            {
                                SoundManager.Instance.Play2DSound(sound, SoundManager.SoundMangerAudiomixers.MusicFight);
                            }
                            if (particles != null)
                            {
                                ParticleSystemManager.Instance.Emit(particles, trainFrontSlider.transform.position, true);
                            }
                        })
                    
                    .Join(trainFrontSlider.DOValue(_fighter.Data.training - 1, .5f)
                        .SetEase(animationEase));
            }
        }
        else
        {
            // With animation off, the duration is 0 and the bar snaps to the count. Sound and
            // particles still fire on both paths.
            trainFrontSlider.DOValue(_fighter.Data.training, !animation? 0 : .5f)
                .SetEase(animationEase);
            
            if (particles != null)
            {
                ParticleSystemManager.Instance.Emit(particles, trainFrontSlider.transform.position, true);
            }
            if (sound != null)
            {
                SoundManager.Instance.Play2DSound(sound, SoundManager.SoundMangerAudiomixers.MusicFight);
            }
        }
    }
}
