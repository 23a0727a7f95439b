/*
 * On enable, VIP players see an already-VIP title with the price hidden, and everyone else sees a
 * become-VIP title with the price; without game data nothing changes.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class VipShopAdButton : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        if (GameFSM.gameData == null)
            return;
        if (GameFSM.gameData.GetImVIP(false))
        {
            this.m_titleText.text = RebornLocalization.Get("ALREDY_VIP");
            this.m_priceText.SetActive(false);
            return;
        }
        this.m_titleText.text = RebornLocalization.Get("BECOME_VIP");
        this.m_priceText.SetActive(true);
    }
}
