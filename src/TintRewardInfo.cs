using UnityEngine;

public partial class TintRewardInfo : ChestRewardInfo
{

    #region Public Methods

    /// <summary>
    /// Initialize the specified _reward, _showThumbnailOnInitialize and _checkForErrors.
    /// </summary>
    /// <param name="_reward">Reward.</param>
    /// <param name="_showThumbnailOnInitialize">If set to <c>true</c> _show thumbnail on initialize.</param>
    /// <param name="_checkForErrors">If set to <c>true</c> _check for errors.</param>
    public override void Initialize(RewardCollection _reward, bool _showThumbnailOnInitialize, bool _checkForErrors)
    {
        // Initialize the thumbnail
        base.Initialize(_reward, false, false);

        // Unlike the statue version, a null reward or a non-tint type leaves the entry blank
        // instead of throwing.
        if (_reward != null && _reward.rewardType != null)
        {
            TintReward tintReward = _reward.rewardType as TintReward;
            if (tintReward != null)
            {
                // The base call passes false for thumbnail and error checks, and SetThumbnail is
                // empty, so this item is the only visual for the tint.
                m_item.Initialize(tintReward, 0, false);

                // Set the name
                if (nameTxt != null)
                {
                    string nameKey = (tintReward.TintType == TintType.Skin) ? "SKIN_TINT_NAME" : "TINT_NAME";

                    nameTxt.text = RebornLocalization.Get(nameKey);
                    // Fix arabic
                    nameTxt.ArabicFix();
                }

                // Set uses
                value.text = string.Format("+{0}", tintReward.Uses);
                // The text is always set but only shown for more than one use, so a single use
                // shows no "+1".
                value.enabled = (tintReward.Uses > 1);
            }
        }
    }

    /// <summary>
    /// Left empty on purpose so the base class renders no snapshot for tints.
    /// </summary>
    protected override void SetThumbnail()
    {
        
    }

    #endregion

}
