/*
 * Shows one won reward after the wheel stops. ConfigureRewardComponent sets the icon through
 * SetRewardSprite and the quantity label, then schedules ActivateElement one second later.
 * ActivateElement reveals the object and plays its optional sound and particles.
 */
using UnityEngine;
using UnityEngine.UI;

/*  This class represent the rewards that appear when the wheel ends spinning*/

public partial class SpinRewardsComponent : MonoBehaviour
{

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ConfigureRewardComponent(RewardCollection _reward)
    {
        SetRewardSprite(_reward);
        // For a quantity of 3 the label reads x3.
        amountText.text = "x" + _reward.quantity;
        // Invoke finds the method by its name, so renaming ActivateElement breaks the delayed
        // reveal.
        Invoke("ActivateElement", 1);
    }

    //Set the sprite of the reward
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void SetRewardSprite(RewardCollection _reward)
    {
        // Unlike the wheel slices, every resource here, keys included, uses the reward's own
        // sprite.
        if (_reward.rewardType is ResourceReward)
        {
            RewardSO rewardSO = _reward.rewardType;
            rewardImage.overrideSprite = rewardSO.GetSprite();
        }
        else if (_reward.rewardType is EquipableReward)
        {
            rewardImage.overrideSprite = itemSprite;
            // Only equipment sets a color; in the other branches the image keeps whatever color it
            // already had.
            rewardImage.color = GFFEquipableItemManager.Instance.GetColorForRarity(_reward.rarity);
        }
        else if (_reward.rewardType is OrbReward)
        {
            rewardImage.overrideSprite = _reward.rewardType.GetSprite();
        }
        else if (_reward.rewardType is ConsumableReward)
        {
            rewardImage.overrideSprite = consumableSprite;
        }

        else if (_reward.rewardType is StatueSO)
        {
            // Rarities outside R2 to R5 leave the sprite unchanged.
            if (_reward.rarity == Rarity.R2) rewardImage.overrideSprite = statueWoodSprite;
            if (_reward.rarity == Rarity.R3) rewardImage.overrideSprite = statueMarbleSprite;
            if (_reward.rarity == Rarity.R4) rewardImage.overrideSprite = statueSilverSprite;
            if (_reward.rarity == Rarity.R5) rewardImage.overrideSprite = statueGoldSprite;
        }
    }

    // Method for activate the element
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void ActivateElement()
    {
        gameObject.SetActive(true);
        // Each reference is checked first, so a missing sound or particle effect is simply
        // skipped.
        if(appearSound != null) SoundManager.Instance.Play2DSound(appearSound, SoundManager.SoundMangerAudiomixers.SFX);
        if(particleEffect != null) particleEffect.Play();
    }
}
