/*
 * Shows one consumable in a fighter's consumable list and lets the player use it. Initialize looks
 * up the item's prefab and definition, fills in the value text, its colour and the type sprite,
 * and records Type, LootMetaLevel and Rarity so the overlay can sort the slots. A touch uses the
 * item only if the prefab's CanBeUsed check returns an empty string; otherwise the localized
 * message it returns is shown as an error. The slot also listens for any consumable being used and
 * re-checks its own usability when the used type matches its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class FighterDetailConsumableSelect : GFFConsumableSlotBase
{
	public delegate void OnItemInfo(ConsumableItemData _item);
	public static event OnItemInfo onItemInfo;

	public int Type { get; private set; }

	public int LootMetaLevel { get; private set; }

	public int Rarity { get; private set; }

	private void OnEnable()
	{
		infoButton.OnClickEvent += HandleInfoButtonClicked;
		ConsumableItemPrefab.OnConsumableUsed += ConsumableItemPrefab_OnConsumableUsed;
	}

	private void OnDisable()
	{
		infoButton.OnClickEvent -= HandleInfoButtonClicked;
		ConsumableItemPrefab.OnConsumableUsed -= ConsumableItemPrefab_OnConsumableUsed;
	}

	/// <summary>
	/// Call this after the slot is instantiated and before it is shown, since OnTouch and the info
	/// handler read Item, fighter and itemPrefab set here. A slot passed with _isEquipable false
	/// stays visible but is greyed out straight away.
	/// </summary>
	public void Initialize(ConsumableItemData _item, CityFighter _fighter, FighterStats _fighterStats, FighterData _fighterData, bool _isEquipable)
	{
		base.Initialize(_item);

        Item = _item;
		fighter = _fighter;
		isEquipable = _isEquipable;

		itemPrefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);

		ConsumableItemDefinition itemDefinition = itemPrefab.GetConsumableItemDefinition();

		Color defColor = itemDefinition.valueColor;
		value.text = itemDefinition.GetFormattedValue();
		value.color = defColor;

		consumableTypeSprite.overrideSprite = GetConsumableTypeSprite();

		Type = (int)itemDefinition.type;
		LootMetaLevel = itemDefinition.lootMetalevel;
		Rarity = (int)itemDefinition.rarity;

		btn.OnClickEvent += OnTouch;

		if (!isEquipable)
			DisableConsumable(string.Empty, Color.gray);
	}

	public void Close()
	{
		icon.Remove(false);
	}

	/// <summary>
	/// The slot hides itself before the use call, so a second touch cannot reach it while the item
	/// is being consumed.
	/// </summary>
	private void OnTouch(GameObject _source)
	{
		var canBeUsed = itemPrefab.CanBeUsed(fighter);
		if (string.IsNullOrEmpty(canBeUsed))
		{
			gameObject.SetActive(false);
			fighter.Data.UseConsumable(fighter, itemPrefab, Item);
		}
		else
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(canBeUsed), true);
		}
	}

	public override void HandleInfoButtonClicked(GameObject _source)
	{
		if (onItemInfo != null)
			onItemInfo(Item);
	}

	/// <summary>
	/// Events for other consumable types are ignored. For a matching type, isEquipable is
	/// recomputed against the slot's own fighter; once the item can no longer be used, the slot is
	/// greyed out, and it is never re-enabled here.
	/// </summary>
	private void ConsumableItemPrefab_OnConsumableUsed(ConsumableType _consumableType, CityFighter _fighter)
	{
		if (_consumableType != itemPrefab.GetConsumableItemDefinition().type)
			return;

		var canBeUsed = itemPrefab.CanBeUsed(fighter);
		isEquipable = string.IsNullOrEmpty(canBeUsed);

		if (isEquipable)
			return;

		DisableConsumable(string.Empty, Color.gray);
	}

	protected Sprite GetConsumableTypeSprite()
	{
		return itemInfoPrefab.consumableIcon;
	}
}
