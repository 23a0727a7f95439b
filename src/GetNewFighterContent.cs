/*
 * Shows the get-gladiator panel. The contents preview and the statue are filled from pack 3's
 * chest reward, and the three pack buttons from packs 1 to 3. Close hides the panel and also
 * closes the preview.
 */
using UnityEngine;

/// <summary>
/// Get new fighter content.
/// </summary>
public partial class GladiatorOffersWindowGetGladiator : MonoBehaviour
{
	/// <summary>
	/// Open.
	/// </summary>
	public void Open()
	{
		gameObject.SetActive(true);
		
		items.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.GET_GLADIATORS_PACK_3).GetChestReward());
		// Reads the first guaranteed statue, so pack 3's reward must list at least one.
		statue.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.GET_GLADIATORS_PACK_3).GetChestReward().guaranteeStatues[0]);

		specialPack.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.GET_GLADIATORS_PACK_1));
		premiumPack.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.GET_GLADIATORS_PACK_2));
		epicPack.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.GET_GLADIATORS_PACK_3));
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
		items.Close();
	}
}
