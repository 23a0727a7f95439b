/*
 * Shows one consumable item in the storehouse and lets the player sell it, buy it back in recovery
 * mode, or use it when it is a booster. Initialize looks up the item's prefab data, hides the slot
 * if none is found, hooks the icon's show and hide to async snapshot creation, then ConfigureSlot
 * picks the visible buttons by item type, recovery mode and spectator state. Each completed action
 * hides the slot and raises a static event so listeners can refresh. A booster whose type is
 * already active is only marked selected, and the conflict window's close callback finishes or
 * cancels that use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public partial class GFFConsumableStorehouseSlotBase : GFFSlotUI
{
	/// <summary>
	/// Raised with the booster prefab when its booster type is already active; the slot stays
	/// visible and is marked selected instead of being used.
	/// </summary>
	public static event Action<ConsumableBoosterPrefab> OnBoosterConflictSelected;

	/// <summary>
	/// Raised after the item leaves storage by sale, by direct booster use or by a confirmed
	/// conflict, not only on a sale.
	/// </summary>
	public static event Action<GFFSlotUI> OnConsumableSold;

	public static event Action<GFFSlotUI> OnConsumableRecovered;

	public ConsumableItemData Item
	{
		get;
		protected set;
	}

	/// <summary>
	/// Subscriptions mirror OnDisable, so an inactive slot does not react to clicks or to the
	/// static conflict window close.
	/// </summary>
	private void OnEnable()
	{
		infoButton.OnClickEvent += HandleInfoButtonClicked;
		useButton.OnClickEvent += UseButton_OnClickEvent;
		sellButton.OnClickEvent += SellButton_OnClickEvent;
		sellBoosterButton.OnClickEvent += SellBoosterButton_OnClickEvent;
		tryUseConsumableButton.OnClickEvent += TryUseConsumableButton_OnClickEvent;
		GFFStorehouseConflictWindow.OnConflictWindowClosed += CheckIfItemIsSelected;
	}

	private void OnDisable()
	{
		infoButton.OnClickEvent -= HandleInfoButtonClicked;
		useButton.OnClickEvent -= UseButton_OnClickEvent;
		sellButton.OnClickEvent -= SellButton_OnClickEvent;
		sellBoosterButton.OnClickEvent -= SellBoosterButton_OnClickEvent;
		tryUseConsumableButton.OnClickEvent -= TryUseConsumableButton_OnClickEvent;
		GFFStorehouseConflictWindow.OnConflictWindowClosed -= CheckIfItemIsSelected;
	}

	/// <summary>
	/// Both sell buttons behave the same: in recovery mode they buy the item back instead of
	/// selling it.
	/// </summary>
	private void SellBoosterButton_OnClickEvent(GameObject _source)
	{
		if (isRecovery)
		{
			RecoverConsumible();
		}
		else
		{
			SellConsumible();
		}
	}

	private void SellButton_OnClickEvent(GameObject _source)
	{
		if (isRecovery)
		{
			RecoverConsumible();
		}
		else
		{
			SellConsumible();
		}
	}

	/// <summary>
	/// Non-booster consumables cannot be used from here, so this button only shows an error.
	/// </summary>
	private void TryUseConsumableButton_OnClickEvent(GameObject _source)
	{
		ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(ERROR_TRY_USE_CONSUMABLE), true);
	}

	/// <summary>
	/// Every enabled slot gets this callback; only the one flagged by UseBooster removes its item.
	/// Any other close clears the flag, so a later close cannot act on a stale selection.
	/// </summary>
	private void CheckIfItemIsSelected(bool boosterUse)
	{
		if (boosterUse && IsSelected)
		{
			GameFSM.gameData.RemoveConsumableItem(Item, false);
			if (OnConsumableSold != null)
			{
				OnConsumableSold(this);
			}
			base.gameObject.SetActive(false);
		}
		else
		{
			IsSelected = false;
		}
	}

	/// <summary>
	/// Item and recovery mode are stored before the prefab lookup; a missing prefab hides the slot
	/// and returns before icon handlers are added or ConfigureSlot runs.
	/// </summary>
	public virtual void Initialize(ConsumableItemData _item, bool _isRecovery)
	{
		content.SetActive(true);
		isRecovery = _isRecovery;
		border.sprite = itemSelectedBorder;
		Item = _item;
		itemInfoPrefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
		if (itemInfoPrefab == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		if (icon.GetComponent<ScrollAutoHideElement>() != null)
		{
			icon.GetComponent<ScrollAutoHideElement>().ForceRefresh();
		}
		icon.onShow += ShowIcon;
		icon.onHide += RemoveCoroutine;
		ConfigureSlot(isRecovery);
	}

	public virtual void HandleInfoButtonClicked(GameObject _source)
	{
		CityHud.Instance.itemDetailInfoWindow.Open(Item);
	}

	private void OnDestroy()
	{
		icon.onShow -= ShowIcon;
		icon.onHide -= RemoveCoroutine;
	}

	/// <summary>
	/// Cancels any pending creation first, so only the newest result writes the icon.
	/// </summary>
	public void ShowIcon()
	{
		RemoveCoroutine();
		itemCoroutine = GFFConsumableItemManager.Instance.CreateItemAsync(Item, delegate(ConsumableItem obj)
		{
			if (obj == null)
			{
				return;
			}
			// 2D items snapshot their sprite texture and discard the created object; others
			// snapshot the object under the key objPath plus "_Inventory".
			if (obj.itemPrefab.GetConsumableItemDefinition().is2D)
			{
				icon.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture, 1f);
				UnityEngine.Object.Destroy(obj.gameObject);
			}
			else
			{
				icon.TakeSnapshot(Item.objPath + "_Inventory", obj.gameObject, "DEFAULT", false, default(Vector2), false, null);
			}
		}, true, string.Empty);
	}

	/// <summary>
	/// Nulling after Kill makes repeated calls, such as from onHide and ShowIcon, harmless.
	/// </summary>
	public void RemoveCoroutine()
	{
		if (itemCoroutine != null)
		{
			itemCoroutine.Kill();
		}
		itemCoroutine = null;
	}

	/// <summary>
	/// Border and info button share the rarity color, and the booster background uses the same
	/// color at alpha 0.35.
	/// </summary>
	protected void ConfigureSlot(bool isRecovery)
	{
		Color color = GFFConsumableItemManager.Instance.GetColorForRarity(itemInfoPrefab.GetConsumableItemDefinition().rarity);
		border.color = color;
		infoButton.GetComponent<Image>().color = color;
		ConsumableItemDefinition definition = itemInfoPrefab.GetConsumableItemDefinition();
		if (definition.type == ConsumableType.BOOSTER)
		{
			ConsumableBoosterPrefab boosterPrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(itemInfoPrefab.infoPrefabPath);
			// In recovery mode a booster shows the consumable section, whose sell button performs
			// the buy-back, instead of the booster section with its use button.
			if (isRecovery)
			{
				BoosterButtonSection.SetActive(false);
				ConsumableButtonSection.SetActive(true);
			}
			else
			{
				BoosterButtonSection.SetActive(true);
				ConsumableButtonSection.SetActive(false);
			}
			boosterBackGroundImage.gameObject.SetActive(true);
			boosterBackGroundImage.GetComponentInChildren<Image>().color = new Color(color.r, color.g, color.b, 0.35f);
			BoosterTimeSection.SetActive(true);
			BoosterTimeSection.SetActive(true);
			tryUseConsumableButton.gameObject.SetActive(false);
			// The duration text gets an "H" suffix, e.g. a formatted duration of 24 becomes "24H".
			boosterTime.text = string.Format("{0}{1}", boosterPrefab.GetBoosterItemDefinition().GetFormmatedDuration(), "H");
		}
		else
		{
			boosterBackGroundImage.gameObject.SetActive(false);
			ConsumableButtonSection.SetActive(true);
			BoosterButtonSection.SetActive(false);
			tryUseConsumableButton.gameObject.SetActive(true);
			BoosterTimeSection.SetActive(false);
		}
		cosumanbleBoosterPrice.text = GFFConsumableItemManager.Instance.GetCosumablePrice(Item).ToString();
		cosumanblePrice.text = GFFConsumableItemManager.Instance.GetCosumablePrice(Item).ToString();
		Color valueColor = definition.valueColor;
		cosumanbleAmount.text = definition.GetFormattedValue();
		cosumanbleAmount.color = valueColor;
		consumableTypeSprite.overrideSprite = GetConsumableTypeSprite();
		// Runs after the type branches so spectators never see sell or try-use buttons, whatever
		// the item type.
		if (GameFSM.Instance.isSpectator)
		{
			sellButton.gameObject.SetActive(false);
			sellBoosterButton.gameObject.SetActive(false);
			tryUseConsumableButton.gameObject.SetActive(false);
		}
	}

	private void UseButton_OnClickEvent(GameObject _source)
	{
		UseBooster();
	}

	protected Sprite GetConsumableTypeSprite()
	{
		return itemInfoPrefab.consumableIcon;
	}

	/// <summary>
	/// Use is refused while a booster of the same type is active; the item is then removed only
	/// when the conflict window closes with boosterUse true.
	/// </summary>
	protected virtual void UseBooster()
	{
		ConsumableBoosterPrefab consumableBoosterPrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(itemInfoPrefab.infoPrefabPath);
		if (BoosterManager.Instance.CheckIfBoostersAreActive(consumableBoosterPrefab.consumableDef.boosterType))
		{
			IsSelected = true;
			if (OnBoosterConflictSelected != null)
			{
				OnBoosterConflictSelected(consumableBoosterPrefab);
			}
			return;
		}
		consumableBoosterPrefab.UseConsumable(null);
		GameFSM.gameData.RemoveConsumableItem(Item, false);
		if (OnConsumableSold != null)
		{
			OnConsumableSold(this);
		}
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Swaps the material on every listed graphic to the black-and-white one.
	/// </summary>
	public virtual void DisableConsumable(string _error, Color _color)
	{
		MaskableGraphic[] array = imagesToChangeMaterial;
		foreach (MaskableGraphic obj in array)
		{
			obj.material = blackAndWhiteMaterial;
		}
	}

	/// <summary>
	/// Returns the slot to its empty look with white tint; Item and prefab data become null.
	/// </summary>
	public void CleanItem()
	{
		Color white = Color.white;
		border.color = white;
		infoButton.GetComponent<Image>().color = white;
		content.SetActive(false);
		border.sprite = emptySlot;
		Item = null;
		itemInfoPrefab = null;
	}

	/// <summary>
	/// The player gains the item's price in hard coin, e.g. a price of 50 adds 50, before the item
	/// is removed and the sale is tracked with its name and type.
	/// </summary>
	protected void SellConsumible()
	{
		int cosumablePrice = GFFConsumableItemManager.Instance.GetCosumablePrice(Item);
		ConsumableItemPrefab consumablePrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableItemPrefab>(Item.objPath);
		GFFResourcesManager.Instance.TryAdd(ResourceTypes.HARD_COIN, cosumablePrice, null, true, true, true);
		GameFSM.gameData.RemoveConsumableItem(Item, true);
		EventTracker.Instance.AddResource(ResourceTypes.HARD_COIN, cosumablePrice, EventTracker.ResourcesEventsTypes.Sell, "Consumable");
		EventTracker.Instance.ItemActioned("Storehouse", consumablePrefab.GetConsumableItemDefinition().itemName, consumablePrefab.GetConsumableItemDefinition().type.ToString());
		if (OnConsumableSold != null)
		{
			OnConsumableSold(this);
		}
		base.gameObject.SetActive(false);
	}

	protected void RecoverConsumible()
	{
		int consumablePrize = GFFConsumableItemManager.Instance.GetCosumablePrice(Item);
		// The price charged to buy back equals the sell price. The item is restored only when
		// TrySubstract succeeds.
		if (GFFResourcesManager.Instance.TrySubstract(new GFFResourcesCollection(ResourceTypes.HARD_COIN, consumablePrize), null).quantity < 0)
		{
			return;
		}
		// The item is restored by id, and the slot is hidden before listeners are told.
		GameFSM.gameData.RecoverConsumableItem(Item.id);
		base.gameObject.SetActive(false);
		if (OnConsumableRecovered != null)
		{
			OnConsumableRecovered(this);
		}
	}
}
