using UnityEngine;

/// <summary>
/// Forge content.
/// </summary>
public partial class GladiatorOffersWindowForge : MonoBehaviour
{
	/// <summary>
	/// Open.
	/// </summary>
	public void Open()
	{
		gameObject.SetActive(true);
		
		// Each open reloads all three forge offers into the same slots.
		m_offer1.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.FORGE_PACK_1));
		m_offer2.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.FORGE_PACK_2));
		m_offer3.Initialize(GladiatorOffersShopWindows.Instance.GetOfferFromType(NewOffers.FORGE_PACK_3));
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
