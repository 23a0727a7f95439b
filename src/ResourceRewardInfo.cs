/*
 * Fills a chest reward entry for a resource. The name is localized from the resource type with an
 * underscore in front, and the value shows the quantity with a plus sign. The thumbnail uses the
 * resource's pack texture when one loads.
 */
using UnityEngine;

public partial class ResourceRewardInfo : ChestRewardInfo
{
    public override void Initialize(RewardCollection _reward, bool _showThumbnailOnInitialize, bool _checkForErrors)
    {
        base.Initialize(_reward, _showThumbnailOnInitialize, _checkForErrors);

        ResourceReward resourceReward = Reward.rewardType as ResourceReward;

        // For example, a resource type named Gold looks up the key _Gold.
        nameTxt.text = RebornLocalization.Get("_" + resourceReward.resourceType);
        nameTxt.ArabicFix();
        value.text = "+" + _reward.quantity;
    }

    protected override void SetThumbnail()
    {
        Texture2D resourceCurrencyTexture = null;

        base.SetThumbnail();

        ResourceReward resourceReward = Reward.rewardType as ResourceReward;
        GFFResourcesIcons resourceIcon = GFFResourcesManager.Instance.GetResourceIcon(resourceReward.resourceType);
        resourceCurrencyTexture = resourceIcon.LoadResourcePackTexture();

        if (resourceCurrencyTexture != null)
        {
            thumbnail.TakeSnapshot(resourceCurrencyTexture);
        }
    }

    public override void AppearEndsFxs(bool _playRaritySound, bool _playRewardSound, bool _playParticles = true)
    {
        ResourceReward resourceReward = Reward.rewardType as ResourceReward;
        AudioClip resourceSound = GFFResourcesManager.Instance.GetResourceOption(resourceReward.resourceType).sound;
        // The appear sound is set to the resource's own clip before the base method plays the
        // appear effects.
        appearSound = resourceSound;

        base.AppearEndsFxs(_playRaritySound, _playRewardSound, _playParticles);
    }
}
