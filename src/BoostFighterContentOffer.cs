/*
 * Fills one boost offer card. It binds the buy button to the offer's shop item, shows totals of
 * guaranteed consumables and equipables, and builds a short row of per-rarity item entries by
 * cloning a hidden template. Initialize writes the texts and hands the chest reward to
 * SetGuarantedItemsInfo, which tallies equipables by rarity and asks InstantiateItemReward for
 * each entry. Every clone is kept in garbage so Close can destroy it. Entries from an earlier
 * Initialize stay on screen until Close runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boost fighters content offer.
/// </summary>
public partial class BoostFighterContentOffer : MonoBehaviour
{
	/// <summary>
	/// Initialize button with offer structure.
	/// </summary>
	/// <param name="offer">Offer.</param>
	public void Initialize(GladiatorOfferStructure offer)
	{
		m_buybutton.shopItem = offer.GetShopItem();
		
		m_buybutton.Init();
		
		int l_expBooksQuantity = 0;
		int l_equipableItemsQuantity = 0;
		// The guaranteed consumables are summed by quantityOrRolls and shown as the books count.
		// The equipable total appears only inside the localized contains text. Empty lists leave
		// both totals at 0, shown as "x0".
		for(int i = 0; i < offer.GetChestReward().guaranteeConsumables.Count; i++)
		{
			l_expBooksQuantity = l_expBooksQuantity + offer.GetChestReward().guaranteeConsumables[i].quantityOrRolls;
		}
		for(int i = 0; i < offer.GetChestReward().guaranteeEquipable.Count; i++)
		{
			l_equipableItemsQuantity = l_equipableItemsQuantity + offer.GetChestReward().guaranteeEquipable[i].quantityOrRolls;
		}
		
		m_expBooksText.text = string.Format("x{0}", l_expBooksQuantity.ToString());
		m_containsText.text = RebornLocalization.Get("BOOST_GLAD_OFFER_CONTAINS", new string[]{l_expBooksQuantity.ToString(), l_equipableItemsQuantity.ToString()});
		
		SetGuarantedItemsInfo(offer.GetChestReward());
	}
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		//Delete items.
		for(int i = 0; i < garbage.Count; i++)
		{
			Destroy(garbage[i]);
		}
	}

	/// <summary>
	/// Sets the guaranted items info.
	/// </summary>
	/// <param name="_items">Items.</param>
	private void SetGuarantedItemsInfo(ChestReward.ChestRewardInfo _items)
	{							
		int l_armorQuantity = 0;
		int l_helmetQuantity = 0;
		int l_weaponQuantity = 0;
		int l_ringQuantity = 0;
		int l_amuletQuantity = 0;
		
		// Each guaranteed equipable adds its quantityOrRolls to the counter for its rarity, R5
		// through R1. An entry with any other rarity matches no case, so it is left out of every
		// count, the remainder included.
		for(int i=0; i< _items.guaranteeEquipable.Count; i++)
		{
			switch(_items.guaranteeEquipable[i].rarity)
			{
				case Rarity.R5:
				{
					l_armorQuantity = l_armorQuantity + _items.guaranteeEquipable[i].quantityOrRolls;
					
					break;
				}
				case Rarity.R4:
				{
					l_helmetQuantity = l_helmetQuantity + _items.guaranteeEquipable[i].quantityOrRolls;
					
					break;
				}
				case Rarity.R3:
				{
					l_weaponQuantity = l_weaponQuantity + _items.guaranteeEquipable[i].quantityOrRolls;
					
					break;
				}
				case Rarity.R2:
				{
					l_ringQuantity = l_ringQuantity + _items.guaranteeEquipable[i].quantityOrRolls;
					
					break;
				}
				case Rarity.R1:
				{
					l_amuletQuantity = l_amuletQuantity + _items.guaranteeEquipable[i].quantityOrRolls;
					
					break;
				}
			}
		}
				
		
		GuaranteeItemsInModule l_guaranteeCoin = new GuaranteeItemsInModule();
		
		int itemsCount = 0;
		
		// R5 and R4 get an entry whenever their counts are positive, while R3, R2 and R1 get one
		// only while fewer than two entries exist. Each shown counter is reset to 0 so it is not
		// counted again in the remainder.
		if(l_armorQuantity > 0)
		{
			l_guaranteeCoin = InstantiateItemReward();
			l_guaranteeCoin.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity(Rarity.R5);
			
			l_guaranteeCoin.value.text = string.Format("x{0}", l_armorQuantity.ToString());
			
			itemsCount++;
			l_armorQuantity = 0;
		}
		
		if(l_helmetQuantity > 0)
		{
			l_guaranteeCoin = InstantiateItemReward();
			l_guaranteeCoin.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity(Rarity.R4);
			
			l_guaranteeCoin.value.text = string.Format("x{0}", l_helmetQuantity.ToString());
			
			itemsCount++;
			l_helmetQuantity = 0;
		}
		
		if(l_weaponQuantity > 0 && itemsCount < 2)
		{
			l_guaranteeCoin = InstantiateItemReward();
			l_guaranteeCoin.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity(Rarity.R3);
			
			l_guaranteeCoin.value.text = string.Format("x{0}", l_weaponQuantity.ToString());
			
			itemsCount++;
			l_weaponQuantity = 0;
		}
				
		if(l_ringQuantity > 0 && itemsCount < 2)
		{
			l_guaranteeCoin = InstantiateItemReward();
			l_guaranteeCoin.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity(Rarity.R2);
			
			l_guaranteeCoin.value.text = string.Format("x{0}", l_ringQuantity.ToString());
			
			itemsCount++;
			l_ringQuantity = 0;
		}
				
		if(l_amuletQuantity > 0 && itemsCount < 2)
		{
			l_guaranteeCoin = InstantiateItemReward();
			l_guaranteeCoin.icon.color = GFFEquipableItemManager.Instance.GetColorForRarity(Rarity.R1);
			
			l_guaranteeCoin.value.text = string.Format("x{0}", l_amuletQuantity.ToString());
			
			itemsCount++;
			l_amuletQuantity = 0;
		}
		
		// Counts that got no entry of their own are merged into one multicolor entry. Example:
		// R5=2, R4=0, R3=1, R2=3, R1=4 gives x2 for R5 and x1 for R3. With itemsCount now 2, R2
		// and R1 add up to a last entry of x7. This entry's icon color is not set.
		int l_remainingQuantity = l_armorQuantity + l_helmetQuantity + l_weaponQuantity + l_ringQuantity + l_amuletQuantity;
		if(l_remainingQuantity > 0)
		{
			l_guaranteeCoin = InstantiateItemReward();
			l_guaranteeCoin.value.text = string.Format("x{0}", l_remainingQuantity.ToString());
			l_guaranteeCoin.icon.sprite = m_multicolorItems;
		}
	}
	
	/// <summary>
	/// Instantiates the item reward.
	/// </summary>
	/// <returns>The item reward.</returns>
	private GuaranteeItemsInModule InstantiateItemReward()
	{
		GuaranteeItemsInModule l_item;
		
		// The template is switched on only while it is cloned, so the clone starts active. It is
		// switched off again afterwards so that only clones are visible.
		m_itemsGuaranteeTemplate.gameObject.SetActive(true);
		
		l_item = Instantiate(m_itemsGuaranteeTemplate);
		// Reparenting places the clone beside the template. Scale is reset to one afterwards
		// because SetParent keeps world scale by default and can change the local scale.
		l_item.transform.SetParent(m_itemsGuaranteeTemplate.transform.parent);
		l_item.transform.localScale = Vector3.one;
		
		m_itemsGuaranteeTemplate.gameObject.SetActive(false);
		
		// Recorded here so that Close can destroy it.
		garbage.Add(l_item.gameObject);
		
		return l_item;
	}	
}
