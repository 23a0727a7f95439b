/*
 * Shows the customization panel and fills its three slots with customization packs 1 to 3, looked
 * up by type from the shared shop window.
 */
using UnityEngine;

/// <summary>
/// Customize content.
/// </summary>
public partial class GladiatorOffersWindowCustomize : MonoBehaviour
{
	/// <summary>
	/// Open.
	/// </summary>
	public void Open()
	{
		gameObject.SetActive(true);
		
		m_offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CUSTOMIZATION_PACK_1));
		m_offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CUSTOMIZATION_PACK_2));
		m_offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.CUSTOMIZATION_PACK_3));
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
