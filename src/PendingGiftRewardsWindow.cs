/*
 * Opens the pending rewards window and also shows the registry's message in the gift label.
 */
using UnityEngine.UI;
using UnityEngine;
public partial class PendingGiftRewardsWindow : PendingRewardsWindow
{
    public override void Open(RewardsRegistry _rewardsRegistry)
    {
        base.Open(_rewardsRegistry);
        giftMsg.text = _rewardsRegistry.msg;
        giftMsg.ArabicFix();
    }

}
