/*
 * Fills one consumable offer card from its chest reward. It binds the shop button and totals the
 * guaranteed consumables and boosters. It writes those totals into the count labels and the
 * localized contains text, then shows the one background that matches the offer's pack family.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Consumables content offer.
/// </summary>
public partial class ConsumablesContentOffer : MonoBehaviour
{
	/// <summary>
	/// Initialize this button with offer datas.
	/// </summary>
	/// <param name="offer">Offer.</param>
	public void Initialize(GladiatorOfferStructure offer)
	{
		m_shopButton.shopItem = offer.GetShopItem();
		m_shopButton.Init();

		ChestReward.ChestRewardInfo a = offer.GetChestReward();
		int l_allConsumes = 0, l_boostersCount = 0, i;
		for (i = 0; i < a.guaranteeConsumables.Count; i++)
		{
			l_allConsumes += a.guaranteeConsumables[i].quantityOrRolls;
		}

		// The loop has an empty body: the increment clause adds each booster's quantityOrRolls
		// before i advances, giving a plain sum that is 0 for an empty list.
		for ( i = 0; i < a.guaranteeBoosters.Count; l_boostersCount += a.guaranteeBoosters[i].quantityOrRolls, i++) { }
		m_quantity.text = string.Format("x{0}", l_boostersCount.ToString());
		m_containsText.text = RebornLocalization.Get("CONSUMABLE_OFFER_CONTAINS", new string[] { l_boostersCount.ToString(), l_allConsumes .ToString()});
		
		//Icons set
		m_boostesQuantity.text = string.Format("x{0}", l_boostersCount.ToString());
		m_consumablesQuantity.text = string.Format("x{0}", l_allConsumes.ToString());
		// All three backgrounds are hidden first so a reused card does not keep a previous
		// family's background. An offer type outside the nine listed cases leaves all three
		// hidden.
		m_healthBg.gameObject.SetActive(false);
		m_expBg.gameObject.SetActive(false);
		m_trainBg.gameObject.SetActive(false);
		
		switch(offer.GetOfferType())
		{
			case NewOffers.CONSUMABLE_HEALTH_PACK_1:
			case NewOffers.CONSUMABLE_HEALTH_PACK_2:
			case NewOffers.CONSUMABLE_HEALTH_PACK_3:
				m_healthBg.gameObject.SetActive(true);
				break;
			case NewOffers.CONSUMABLE_EXP_PACK_1:
			case NewOffers.CONSUMABLE_EXP_PACK_2:
			case NewOffers.CONSUMABLE_EXP_PACK_3:
				m_expBg.gameObject.SetActive(true);
				break;
			case NewOffers.CONSUMABLE_TRAIN_PACK_1:
			case NewOffers.CONSUMABLE_TRAIN_PACK_2:
			case NewOffers.CONSUMABLE_TRAIN_PACK_3:
				m_trainBg.gameObject.SetActive(true);
				break;
		}
	}
}
