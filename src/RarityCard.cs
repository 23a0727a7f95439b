/*
 * Shows a reward's rarity as a colored card and plays a consume effect. The effect tints the
 * particles with the card color and plays a sound. After one particle lifetime, it shows the check
 * image and runs the caller's callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;


public partial class RarityCard : MonoBehaviour
{
    public Rarity Rarity { get; private set; }

    void Awake()
    {
        image = GetComponent<Image>();
        particles.gameObject.SetActive(false);
        okImage.gameObject.SetActive(false);
    }

    public void Initialize(RewardCollection _reward)
    {
        reward = _reward;
        image.color = GFFEquipableItemManager.Instance.GetColorForRarity(reward.rarity);
        Rarity = reward.rarity;
    }

    public void Consume(Action _animationEndsCallback)
    {
        particles.gameObject.SetActive(true);
        foreach (var ps in particles.gameObject.GetComponentsInChildren<ParticleSystem>())
        {
            var main = ps.main;
            main.startColor = image.color;
        }
        particles.Play();

        SoundManager.Instance.Play2DSound(cardConsumed, SoundManager.SoundMangerAudiomixers.cardConsumed);
        // The wait uses the constant start lifetime of the root particle system. For example, a
        // 1.5 second lifetime delays the check image and the callback by 1.5 seconds.
        DOTween.Sequence().AppendInterval(particles.main.startLifetime.constant).OnComplete(() =>
        {
            okImage.gameObject.SetActive(true);
            if (_animationEndsCallback != null)
            {
                _animationEndsCallback();
            }

        });
    }
}
