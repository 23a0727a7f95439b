/*
 * Fills one reward row: shows the quantity as "x N", tints the image by rarity when enabled, and
 * adds a rarity-specific suffix to the description key before applying it.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ShopOfferRewardsModule : MonoBehaviour
{
	public virtual void Initialize(int _itemQuantity, Rarity _rarity, string _description)
	{
		numberOfItems.text = string.Format("x {0}", _itemQuantity);

		if (tintByRarirty)
			rewardImage.color = GFFEquipableItemManager.Instance.GetColorForRarity(_rarity);
		
		// For example, "REWARD" with R3 becomes "REWARD" followed by r3Key. Other rarity values
		// leave the key unchanged.
		switch (_rarity)
		{
			case Rarity.R1:
				_description = string.Format("{0}{1}", _description, r1Key);
				break;
			case Rarity.R2:
				_description = string.Format("{0}{1}", _description, r2Key);
				break;
			case Rarity.R3:
				_description = string.Format("{0}{1}", _description, r3Key);
				break;
			case Rarity.R4:
				_description = string.Format("{0}{1}", _description, r4Key);
				break;
			case Rarity.R5:
				_description = string.Format("{0}{1}", _description, r5Key);
				break;
		}
		// The description label is optional; when it is null, the built key is not applied.
		if (description != null)
		{
			description.SetKey(_description);
		}
	}
}
