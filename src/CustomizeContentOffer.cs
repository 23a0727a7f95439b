using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Customize content offer.
/// </summary>
public partial class CustomizeContentOffer : MonoBehaviour
{
	/// <summary>
	/// Initialize this button with offer datas.
	/// </summary>
	/// <param name="offer">Offer.</param>
	public void Initialize(GladiatorOfferStructure offer)
	{
		m_shopButton.shopItem = offer.GetShopItem();
		m_shopButton.Init();

		// Wildcard count is a single value on the reward, shown with an "x" prefix.
		m_numberOfWildcards.text = string.Format("x{0}", offer.GetChestReward().guaranteeCustomizationWildCard.ToString());
		string l_textWildcards = m_numberOfWildcards.text;
		
		// The already prefixed text, e.g. "x5", replaces the [VALUE] token.
		m_numberOfWildcardsInContent.text = RebornLocalization.GetAndReplace("CUSTOMIZATION_OFFER_CONTAINS", "[VALUE]", l_textWildcards);
		m_numberOfWildcardsInContentWithGraphic.text = l_textWildcards;
	}
}
