/*
 * Presents one reward. Initialize stores it, picks the rarity's effect options (or a default),
 * greys images if the reward reports an error, hides elements, tints images with the rarity color
 * and sets the thumbnail. SpecialAnimation and AppearEndsFxs later read those options and the
 * rarity to play particles and sounds. Refresh re-sets the thumbnail only once Initialize has run.
 * The tween in itemCoroutine is killed whenever the thumbnail is reset or hidden.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class ChestRewardInfo : MonoBehaviour
{
    [Serializable]
    public partial class FxsOptionsForRarities
    {
        public bool HasParticleFx()
        {
            return particles != null;
        }
    }

    public RewardCollection Reward { get; protected set; }

    protected virtual void Awake()
    {
        specialAnimation = GetComponent<Animation>();
    }

    public virtual void Initialize(RewardCollection _reward, bool _showThumbnailOnInitialize = true, bool _checkForErrors = false)
    {
        Reward = _reward;

        // Must run before SpecialAnimation, AppearEndsFxs, HasAppearAnimation or IsSpecial, which
        // all dereference selectedFxsOptions.
        selectedFxsOptions = SearchFxsOptions(Reward.rarity);

        // Each Initialize call adds one more subscription to onHide.
        thumbnail.onHide += RemoveCoroutine;

        if (_checkForErrors)
        {
            var error = _reward.CanApplyReward(false);

            // A null or empty message means the reward can be applied; any other text switches the
            // images to the black-and-white material.
            if (!string.IsNullOrEmpty(error))
            {
                RewardError(error);
            }
        }

        backImage.gameObject.SetActive(true);

        border.enabled = false;
        // Deactivates every object in objectsToDisableWhenHide; HideElements(false) reactivates
        // them.
        HideElements(true);
        var rarityColor = GFFEquipableItemManager.Instance.GetColorForRarity(_reward.rarity);

        for (var i = 0; i < imagesToTintWithRarityColor.Length; i++)
        {
            imagesToTintWithRarityColor[i].color = rarityColor;
        }

        if (_showThumbnailOnInitialize)
        {
            SetThumbnail();
        }

        initialized = true;
    }

    protected virtual void SetThumbnail()
    {
        // The base version only kills the previous tween held in itemCoroutine.
        RemoveCoroutine();
    }

    private void RemoveCoroutine()
    {
        if (itemCoroutine != null)
        {
            itemCoroutine.Kill();
        }

        itemCoroutine = null;
    }

    protected virtual void RewardError(string error)
    {
        foreach (var image in imagesToChangeMaterial)
        {
            image.material = blackAndWhiteMaterial;
        }
    }

    public virtual void SpecialAnimation()
    {
        if (specialAnimation != null)
        {
            specialAnimation.Play();
        }

        // Special particles are instantiated only when assigned, like the appear particles.
        if (selectedFxsOptions.specialParticles != null)
        {
            PrepareAndPlayParticles(selectedFxsOptions.specialParticles, false);
        }

        SoundManager.Instance.Play2DSound(specialAppearSound, SoundManager.SoundMangerAudiomixers.SFXMenus);
    }

    public virtual float GetSpecialAnimationLength()
    {
        if (specialAnimation == null)
        {
            return 0;
        }

        // Length in seconds of the Animation's default clip; 0 when there is no Animation
        // component.
        return specialAnimation.clip.length;
    }

    public virtual void AppearEndsFxs(bool _playRaritySound, bool _playRewardSound, bool _playParticles = true)
    {
        if (_playParticles)
        {
            if (selectedFxsOptions.HasParticleFx())
            {
                PrepareAndPlayParticles(selectedFxsOptions.particles, true);
            }
        }

        if (_playRewardSound)
        {
            SoundManager.Instance.Play2DSound(appearSound, SoundManager.SoundMangerAudiomixers.SFXMenus);
        }

        if (_playRaritySound)
        {
            var audioClip = GFFEquipableItemManager.Instance.GetSoundForRarity(Reward.rarity);

            SoundManager.Instance.Play2DSound(audioClip, SoundManager.SoundMangerAudiomixers.SFXMenus);
        }
    }

    public void Refresh()
    {
        if (!initialized)
        {
            return;
        }

        SetThumbnail();
    }

    public void HideElements(bool _hide)
    {
        for (var i = 0; i < objectsToDisableWhenHide.Length; i++)
        {
            objectsToDisableWhenHide[i].SetActive(!_hide);
        }
    }

    public bool HasAppearAnimation()
    {
        return selectedFxsOptions.appearAnimation;
    }

    public bool IsSpecial()
    {
        return selectedFxsOptions.animationBeforeOpen;
    }

    private void PrepareAndPlayParticles(ParticleSystem _particles, bool _tintParticles)
    {
        // Each call creates a new copy, parented with its local transform kept and moved onto this
        // object's layer.
        cachedParticles = Instantiate(_particles);
        cachedParticles.transform.SetParent(transform, false);
        cachedParticles.transform.MoveToLayer(gameObject.layer);

        if (_tintParticles)
        {
            var color = GFFEquipableItemManager.Instance.GetColorForRarity(Reward.rarity);

            var particleSystems = cachedParticles.GetComponentsInChildren<ParticleSystem>();

            for (var i = 0; i < particleSystems.Length; i++)
            {
                var ps = particleSystems[i];
                // ps.main is a struct module; setting startColor through the local copy still
                // updates the system. Only RGB takes the rarity color, and each system keeps its
                // own start alpha, so a 0.5 alpha stays 0.5.
                var alpha = ps.main.startColor.color.a;

                color.a = alpha;
                var psmain = ps.main;
                psmain.startColor = color;
            }
        }

        cachedParticles.Play();
    }

    private FxsOptionsForRarities SearchFxsOptions(Rarity _rarity)
    {
        // Returns the first entry whose rarity matches; with no match a new default options object
        // is returned, so the result is never null.
        FxsOptionsForRarities returnFxs = null;

        for (var i = 0; i < fxsForRarities.Length; i++)
        {
            if (fxsForRarities[i].rarity == _rarity)
            {
                returnFxs = fxsForRarities[i];
                return returnFxs;
            }
        }

        if (returnFxs == null)
        {
            returnFxs = new FxsOptionsForRarities();
        }

        return returnFxs;
    }
}
