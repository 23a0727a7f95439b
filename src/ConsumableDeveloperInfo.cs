/*
 * Builds one row of a consumable list. Initialize wires the add button, creates item data from the
 * prefab's info path, and hides the row when the manager has no prefab object data for it;
 * otherwise it fills the icon, rarity colour, localized description and booster flag. ShowIcon
 * creates the item asynchronously and snapshots it into the icon. Clicking add hands the same item
 * data to the game data, and OnDestroy removes the handler Initialize attached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class ConsumableDeveloperInfo : MonoBehaviour
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Initialize(ConsumableItemPrefab _item)
	{
		addConsumable.OnClickEvent += AddConsumable_OnClickEvent;
		this.consumable = new ConsumableItemData(_item.infoPrefabPath);
		ConsumableItemPrefab itemPrefabObjectData = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(this.consumable.objPath);
		// The click handler is already attached here, so a hidden row still unsubscribes in
		// OnDestroy.
		if (itemPrefabObjectData == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		this.ShowIcon();
		bg.color = GFFConsumableItemManager.Instance.GetColorForRarity(itemPrefabObjectData.GetConsumableItemDefinition().rarity);
		ConsumableItemDefinition consumableItemDefinition = itemPrefabObjectData.GetConsumableItemDefinition();
		description.text = consumableItemDefinition.GetLocalizedDescription();
		description.ArabicFix();
		booster.SetActive(consumableItemDefinition.IsBooster());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ShowIcon()
	{
		GFFConsumableItemManager.Instance.CreateItemAsync(this.consumable, delegate(ConsumableItem obj)
		{
			if (obj == null)
			{
				return;
			}
			if (!obj.itemPrefab.GetConsumableItemDefinition().is2D)
			{
				this.icon.TakeSnapshot(this.consumable.objPath + "_Inventory", obj.gameObject, "DEFAULT");
			}
			else
			{
				this.icon.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture);
				// Only the 2D branch destroys the created object once its texture is captured.
				UnityEngine.Object.Destroy(obj.gameObject);
			}
		}, true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddConsumable_OnClickEvent(GameObject _source)
	{
		GameFSM.gameData.AddConsumableItem(this.consumable, true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnDestroy()
	{
		addConsumable.OnClickEvent -= AddConsumable_OnClickEvent;
	}
}
