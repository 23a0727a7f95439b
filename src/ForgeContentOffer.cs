using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Forge content offer.
/// </summary>
public partial class ForgeContentOffer : MonoBehaviour
{
	/// <summary>
	/// Initialize this button with offer datas.
	/// </summary>
	/// <param name="offer">Offer.</param>
	public void Initialize(GladiatorOfferStructure offer)
	{
		m_shopButton.shopItem = offer.GetShopItem();
		m_shopButton.Init();

		int l_forgeStoneQuantity = 0, i;

		//Loop to calculate All forge stones
		for (i = 0; i < offer.GetChestReward().guaranteeForgeStone.Count(); i++)
		{
			// Sums all forge stone entries; none gives "x0".
			l_forgeStoneQuantity += offer.GetChestReward().guaranteeForgeStone[i].quantityOrRolls;
		}

		string l_forgeStoneWithIcon = string.Format("x{0}", l_forgeStoneQuantity.ToString());
		string l_wildCardsquantity = string.Format("x{0}", offer.GetChestReward().guaranteeForgeWildCards.ToString());
		
		m_numberOfForgeWildcardsInContent.text = l_wildCardsquantity;
		// Arguments are wildcards first, then stones, in the key's placeholder order.
		m_numberOfForgeStonesInContent.text = RebornLocalization.Get("FORGE_OFFER_CONTAINS", new string[] {l_wildCardsquantity, l_forgeStoneWithIcon});
		m_numberOfForgeStonesInContentWithGraphic.text = l_forgeStoneWithIcon;
	}
}
