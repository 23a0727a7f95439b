using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class FighterDetailItemsOverlay : MonoBehaviour
{
	public delegate void EquipableTypeHandler(EquipableType _type);
	public static event EquipableTypeHandler OnWeaponsViewed;

	private void OnEnable()
	{
		this.closeBtn.OnClickEvent += this.OnCloseTouch;
	}

	private void OnDisable()
	{
		this.closeBtn.OnClickEvent -= this.OnCloseTouch;
	}
	
	public void Open(FighterTypes _fighterType, SlotType _slot, EquipableItemData _previousItem, FighterStats _fighterStats, FighterData _fighterData, float _currentPower)
	{
		this.Initialize();

		this.cont = 0;

		this.scrollRect.localPosition = new Vector3(	0f,	0f,	0f);

		// Opening the same slot again while the overlay is shown works as a toggle and closes it;
		// another slot replaces the rows and reports the old slot as closed first.
		if(this.gameObject.activeSelf)
		{
			if(this.slot == _slot)
			{
				this.Close(true);
				return;
			}
			else
			{
				this.RemoveItems();

				if(this.onOpenClose != null)
				{
					this.onOpenClose(false, this.slot);
				}
			}
		}
		else
		{
			this.gameObject.SetActive(true);
		}

		this.fighterType = _fighterType;
		this.slot = _slot;

		if(onOpenClose != null)
		{
			this.onOpenClose(true, this.slot);
		}

		this.itemTypeTxt.text = RebornLocalization.Get("SELECT_ITEM");
		this.itemTypeTxt.ArabicFix();

		this.AddItems(_slot, _previousItem, _fighterStats, _fighterData, _currentPower);
	}

	public void Close(bool _animate = true)
	{
		if(!this.gameObject.activeSelf)
		{
			return;
		}

		this.RemoveItems();
		this.Initialize();

		this.gameObject.SetActive(false);

		if(this.onOpenClose != null)
		{
			this.onOpenClose(false, this.slot);
		}
	}

	/// <summary>
	/// The RectTransform is cached once and stays cached after closing.
	/// </summary>
	private void Initialize()
	{
		if(this.tr != null)
		{
			return;
		}

		this.tr = this.transform as RectTransform;
	}

	private void AddItems(SlotType _slot, EquipableItemData _previousItem, FighterStats _fighterStats, FighterData _fighterData, float _currentPower)
	{
		EquipableItemDefinition itemToIgnore = null;
		int prevItemForgeLevel = 0;
		string prevItemId = string.Empty;
		List<EquipableItemData> listItems = GameFSM.gameData.armory.FilterItems(this.FilterItems, true);

		if(_previousItem != null)
		{
			itemToIgnore = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_previousItem.objPath).equipmentInfo;

			prevItemForgeLevel = _previousItem.GetForgeLevel(false);
			prevItemId = _previousItem.id;
			// The equipped item is added back to the list, so the list is empty only when nothing
			// fits and nothing is equipped.
			listItems.Add(_previousItem);
		}

		if(listItems.Count == 0)
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NO_COMPATIBLE_ITEMS_ERROR"), true);
			this.Close(false);

			return;
		}

		// The viewed type comes from the first item alone, on the basis that every listed item
		// passed the same slot filter.
		EquipableItemPrefab itemToEquip = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(listItems[0].objPath);

		if(OnWeaponsViewed != null)
		{
			OnWeaponsViewed(itemToEquip.equipmentInfo.type);
		}

		List<EquipableItemData> lisItemsToEquip = new List<EquipableItemData>();
		List<EquipableItemData> listFirstItems = new List<EquipableItemData>();

		foreach (EquipableItemData item in listItems)
		{
			itemToEquip = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(item.objPath);

			// The equipped item is always put in the first group, even if the rank no longer
			// allows it, so it stays on top and can be unequipped.
			if(_fighterData.CanEquip(itemToEquip) || prevItemId == item.id)
			{
				listFirstItems.Add(item);
			}
			else
			{
				lisItemsToEquip.Add(item);
			}
		}

		// The template is turned on only while rows are cloned, so the clones start active, and
		// then turned off again.
		this.defaultItem.gameObject.SetActive(true);

		foreach (EquipableItemData item in listFirstItems)
		{
			this.InsertItem(item, _slot, itemToIgnore, prevItemForgeLevel, _fighterStats, true, prevItemId, _currentPower, _fighterData);
		}

		// The sort runs before the disabled items are added, so only the equippable group is
		// ordered by power gain, largest first; for example gains 5, -2 and 10 give 10, 5, -2.
		// Disabled items follow in armory order.
		this.itemsList.Sort((x, y) => y.PowerDiff - x.PowerDiff);

		foreach (EquipableItemData item in lisItemsToEquip)
		{
			this.InsertItem(item, _slot, itemToIgnore, prevItemForgeLevel, _fighterStats, false, prevItemId, _currentPower, _fighterData);
		}

		this.defaultItem.gameObject.SetActive(false);

		for(int i = 0; i < this.itemsList.Count; i++)
		{
			FighterDetailItemSelect item = this.itemsList[i];
			item.transform.SetParent(this.scrollRect, false);
		}
		this.scrollFitter.UpdateBounds();
	}

	private void RemoveItems()
	{
		foreach (FighterDetailItemSelect item in this.itemsList)
		{
			item.Close();

			GameObject.Destroy(item.gameObject);
		}
		
		this.itemsList = new List<FighterDetailItemSelect>();
	}

	private bool FilterItems(EquipableItemData _itemData)
	{
		EquipableItemPrefab itemPrefab;

		EquipableType equipType = EquipableType.NONE;

		itemPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_itemData.objPath);

		// Items for another fighter type are rejected before the slot is checked.
		if(itemPrefab.equipmentInfo.canBeUsedBy == this.fighterType || itemPrefab.equipmentInfo.canBeUsedBy == FighterTypes.ALL)
		{
			switch (this.slot)
			{
			case SlotType.Head:
				equipType = EquipableType.HELMET;
				break;
			case SlotType.LeftWeapon:
			case SlotType.RightWeapon:
				switch (this.fighterType)
				{
				case FighterTypes.SPEAR:
					equipType = EquipableType.SPEAR;
					break;
				case FighterTypes.TWO_HANDED:
					equipType = EquipableType.TWOHANDS;
					break;
				// For sword and shield the left slot takes a shield and the right slot a one-handed
				// weapon.
				case FighterTypes.SWORD_SHIELD:
					if(this.slot == SlotType.LeftWeapon)
					{
						equipType = EquipableType.SHIELD;
					}
					else
					{
						equipType = EquipableType.ONEHAND;
					}
					break;
				case FighterTypes.DUAL_WEAPON:
					equipType = EquipableType.DUAL;
					break;
				default:
					break;
				}
				break;
			case SlotType.Utility1:
				equipType = EquipableType.UTIL1;
				break;
			case SlotType.Utility2:
				equipType = EquipableType.UTIL2;
				break;
			default:
				break;
			}
		}
		else
		{
			return false;
		}

		// Any slot or fighter type not handled leaves the type as NONE, so only items of type NONE
		// would match.
		return itemPrefab.equipmentInfo.type == equipType;
	}

	public void InsertItem(EquipableItemData _item, SlotType _slot, EquipableItemDefinition _prevItemDefinition, int _prevItemLvl, FighterStats _fighterStats, bool _canEquip, string _prevItemId, float _currentPower, FighterData _fighterData)
	{
		FighterDetailItemSelect item = Instantiate(this.defaultItem);

		item.gameObject.name = _item.objPath;
		item.Initialize(_item, _slot, _prevItemDefinition, _prevItemLvl, _fighterStats, _canEquip, _currentPower, _prevItemId == _item.id, _fighterData);

		// Disabling and enabling the icon again runs its enable logic on the new clone.
		item.icon.enabled = false;
		item.icon.enabled = true;

		// Only the first thumbnailsToShowOnOpen rows load their icon straight away; cont is reset
		// on every Open.
		if(this.cont < this.thumbnailsToShowOnOpen)
		{
			this.cont ++;

			if(item.icon.enabled)
			{
				item.ShowIcon();
			}
		}

		this.itemsList.Add(item);
	}

	private void OnCloseTouch(GameObject _source)
	{
		this.Close(true);
	}
}
