/*
 * Opens the hard coin offers panel and fills five pack slots. Each slot gets its offer from the
 * shared GladiatorOffersShopWindows instance by its own NewOffers type. The slot's button is given
 * the offer's shop item and initialized, and its label shows the chest's hard coin content as "+
 * N".
 */
using UnityEngine;

public partial class GladiatorOffersWindowHardCoins : MonoBehaviour
{
 
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Open()
    {
        gameObject.SetActive(true);

        // Each pack looks up its offer twice, once for the shop item and once for the reward; an
        // offer holding 300 hard coins shows "+ 300".
        m_pack1.shopItem = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_1).GetShopItem();
        m_pack1.Init();
        m_pack1_gems.text = string.Format("+ {0}", GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_1).GetChestReward().hardCoinsContent.ToString());

        m_pack2.shopItem = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_2).GetShopItem();
        m_pack2.Init();
        m_pack2_gems.text = string.Format("+ {0}", GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_2).GetChestReward().hardCoinsContent.ToString());

        m_pack3.shopItem = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_3).GetShopItem();
        m_pack3.Init();
        m_pack3_gems.text = string.Format("+ {0}", GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_3).GetChestReward().hardCoinsContent.ToString());

        m_pack4.shopItem = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_4).GetShopItem();
        m_pack4.Init();
        m_pack4_gems.text = string.Format("+ {0}", GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_4).GetChestReward().hardCoinsContent.ToString());

        m_pack5.shopItem = GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_5).GetShopItem();
        m_pack5.Init();
        m_pack5_gems.text = string.Format("+ {0}", GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.HARD_COINS_PACK_5).GetChestReward().hardCoinsContent.ToString());

        // The savings label replaces [VALUE] in the localized text with the fixed string "25",
        // independent of the pack offers.
        m_savings_percentaje.text = RebornLocalization.GetAndReplace("STARTER_PACK_SAVE_PERCENTAJE", "[VALUE]", "25");
    }

    //---------------------------------------------------------------
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void Close()
    {
        // Close only hides the object; labels and buttons keep their values until the next Open
        // rewrites them.
        gameObject.SetActive(false);
    }
}
