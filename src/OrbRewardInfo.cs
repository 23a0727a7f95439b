/*
 * Fills a chest reward entry for an orb. The name comes from the orb definitions by color and
 * size, and the value shows the quantity with a plus sign. The thumbnail is replaced by the orb's
 * pack texture when one loads.
 */
using UnityEngine;

public partial class OrbRewardInfo : ChestRewardInfo
{
    public override void Initialize(RewardCollection _reward, bool _showThumbnailOnInitialize, bool _checkForErrors)
    {
        base.Initialize(_reward, _showThumbnailOnInitialize, _checkForErrors);

        OrbReward orbReward = Reward.rewardType as OrbReward;

        string orbName = OrbManager.Instance.orbsDefinition.GetLocalizedName(orbReward.orbColor, orbReward.orbSize);
        nameTxt.text = orbName;
        nameTxt.ArabicFix();
        value.text = "+" + _reward.quantity;
    }

    protected override void SetThumbnail()
    {
        Texture2D orbTexture = null;

        base.SetThumbnail();

        OrbReward orbReward = Reward.rewardType as OrbReward;

        orbTexture = OrbManager.Instance.orbsDefinition.LoadPackTexture(orbReward.orbColor, orbReward.orbSize);
        // If no texture is returned, the thumbnail set by the base method stays.
        if (orbTexture != null)
        {
            thumbnail.TakeSnapshot(orbTexture);
        }
    }
}
