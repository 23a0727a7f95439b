using UnityEngine;

public partial class StatueRewardInfo : ChestRewardInfo
{

    #region Public Methods

    /// <summary>
    /// Initialize the specified _reward and _showThumbnailOnInitialize.
    /// </summary>
    /// <param name="_reward">Reward.</param>
    /// <param name="_showThumbnailOnInitialize">If set to <c>true</c> _show thumbnail on initialize.</param>
    public override void Initialize(RewardCollection _reward, bool _showThumbnailOnInitialize, bool _checkForErrors)
    {
        // Show thumbnail
        base.Initialize(_reward, _showThumbnailOnInitialize, _checkForErrors);

        // The cast throws if the reward type is not a StatueSO, so this info must only be used for
        // statue rewards.
        StatueSO statueSO = (StatueSO)_reward.rewardType;

        nameTxt.text = RebornLocalization.Get(statueSO.key);

        // Fix arabic
        nameTxt.ArabicFix();

        // Set the quantity text
        if (value != null)
        {
            // A single statue shows no count; the quantity label is hidden instead of showing
            // "x1".
            if (_reward.quantity > 1) value.text = "x" + _reward.quantity;
            else value.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the thumbnail.
    /// </summary>
    protected override void SetThumbnail()
    {
        base.SetThumbnail();

        StatueSO statueSO = (StatueSO)Reward.rewardType;
        GameObject statue = statueSO.InstantiateModel();

        // Disable animator
        statue.GetComponent<Animator>().enabled = false;

        // Snapshot is taken with the animator off so the model is captured in its static pose,
        // keyed by the statue id.
        thumbnail.TakeSnapshot(statueSO.id, statue, "STATUE");
    }

    #endregion

}
