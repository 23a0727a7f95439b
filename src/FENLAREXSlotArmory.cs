/*
 * Shows an armory item slot whose sell button either sells the item for gold or buys it back,
 * depending on the flag passed to Initialize. Reset removes both click handlers, so a reused slot
 * does not keep an earlier one.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSlotArmory : GFFItemSlotBase
{
	public void Initialize(EquipableItemData _item, GFFArmoryWindow _armoryWindow, bool isRecover)
	{
		base.Initialize(_item);

		// Without item info the slot keeps only the base setup.
		if (!this.itemInfoPrefab)
		{
			return;
		}

		this.armoryWindow = _armoryWindow;

		if (_item.locked == false)
		{
			this.locked.gameObject.SetActive(false);

			if (isRecover)
				this.sell.OnClickEvent += this.HandleOnClickRecover;
			else
				this.sell.OnClickEvent += this.HandleOnClickSell;
			this.sell.gameObject.SetActive(true);
			this.price.text = EquipableItem.GetItemSellValue(_item, this.itemInfoPrefab).ToString();
		}
		else
		{
			this.locked.gameObject.SetActive(true);
			this.sell.gameObject.SetActive(false);
		}

		// Spectators and forge wildcard items never get the sell button, whatever the lock state.
		if (GameFSM.Instance.isSpectator)
		{
			this.sell.gameObject.SetActive(false);
		}

		if (this.itemInfoPrefab.equipmentInfo.isForgeWildCard)
		{
			this.sell.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		this.icon.onShow -= new Thumbnail.OnShowHideEvent(this.ShowIcon);
		this.icon.onHide -= new Thumbnail.OnShowHideEvent(this.RemoveCoroutine);
	}

	public override void Reset()
	{
		base.Reset();

		this.sell.OnClickEvent -= this.HandleOnClickRecover;
		this.sell.OnClickEvent -= this.HandleOnClickSell;
	}

	public void HandleOnClickSell(GameObject _source)
	{
		// The price is read before the item is removed from the armory data.
		int price = EquipableItem.GetItemSellValue(Item, itemInfoPrefab);

		GameFSM.gameData.RemoveArmoryItem(this.Item.id);
		this.armoryWindow.OnClickSell(this);

		GFFResourcesManager.Instance.TryAdd(ResourceTypes.GOLD, price, null, false, true, true);
		EventTracker.Instance.AddResource(ResourceTypes.GOLD, price, EventTracker.ResourcesEventsTypes.Sell, "Weapon");

		EventTracker.Instance.ItemActioned("Item Sold",
			this.itemInfoPrefab.equipmentInfo.itemName,
			this.itemInfoPrefab.equipmentInfo.type.ToString());
	}

	public void HandleOnClickRecover(GameObject _source)
	{
		int price = EquipableItem.GetItemSellValue(Item, itemInfoPrefab);

		// A negative remaining quantity means the gold could not be taken, so nothing is
		// recovered.
		if (GFFResourcesManager.Instance.TrySubstract(new GFFResourcesCollection(ResourceTypes.GOLD, price), null).quantity < 0)
		{
			return;
		}

        //Recover the item
		GameFSM.gameData.RecoverArmoryItem(this.Item.id);
		this.armoryWindow.OnClickRecover(this);
	}
}
