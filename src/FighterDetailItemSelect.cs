/*
 * A single row in a fighter's item picker: it shows an item, whether it is equipped, and an arrow
 * for how the item would change the fighter's power. Initialize connects the row's button to
 * OnTouch if the item is equipable or already equipped, and to OnTouchDisabled otherwise. Enabled
 * rows also subscribe to the static onSelectItem event. A tap on any row raises that event, and
 * every subscribed row then updates its equipped mark and arrow. Close must run before the row is
 * destroyed, or the static event keeps a handler for a dead row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailItemSelect : GFFItemSlotBase
{
	public delegate void OnSelectItem(EquipableItemData _item, SlotType _slot);
	public static event OnSelectItem onSelectItem;

	public delegate void OnItemInfo(EquipableItemData _item);
	public static event OnItemInfo onItemInfo;

	/// <summary>
	/// Backed by the active state of equippedText; the setter only touches it when the value
	/// actually changes.
	/// </summary>
	public bool isEquipped
	{
		get	
		{
			return this.equippedText.activeSelf;
		}
		set
		{
			if(this.isEquipped != value)
			{
				this.equippedText.SetActive(value);
			}
		}
	}

	public int PowerDiff{get; private set;}

	public void Initialize(EquipableItemData _item, SlotType _slot, EquipableItemDefinition _previousItem, int _previousItemLvl, FighterStats _fighterStats, bool _isEquipable, float _prevPower, bool _isEquipped, FighterData _fighterData)
	{
		base.Initialize(_item);

		this.isEquipped = _isEquipped;

		this.slot = _slot;
		this.isEquipable = _isEquipable;
		this.Item = _item;
		this.fighterData = _fighterData;
		this.fighterStats = _fighterStats;

		// An equipped item that fails the equip check still gets OnTouch, so tapping it can still
		// toggle it off.
		if(this.isEquipable || this.isEquipped)
		{
			this.btn.OnClickEvent += this.OnTouch;
			onSelectItem += this.OnEquippItemHandler;
		}
		else
		{
			this.btn.OnClickEvent += this.OnTouchDisabled;
		}

		if(this.itemInfoPrefab.equipmentInfo.HasMoreThanOneStat())
		{
			this.isEspecial.gameObject.SetActive(true);
		}
		else
		{
			this.isEspecial.gameObject.SetActive(false);
		}

		this.RefreshArrow();

		if(!this.isEquipable && !this.isEquipped)
		{
			this.arrowParent.SetActive(false);
			this.DisableWeapon("FIGHTER_WEAPON_RANK_INFO", Color.red);
		}
	}
	
	public void Close()
	{
		this.icon.Remove(false);
		onSelectItem -= this.OnEquippItemHandler;
	}

	private void OnEquippItemHandler(EquipableItemData _otherItem, SlotType _slot)
	{
		// A null broadcast means some row was unequipped, and this leaves every row's mark as it
		// was; a non-null item sets the mark true only on the row whose id matches.
		if(_otherItem != null)
		{
			this.isEquipped = _otherItem.id == this.Item.id;
		}

		this.RefreshArrow();
	}

	private void RefreshArrow()
	{
		this.PowerDiff = FighterManager.Instance.IsFighterBetterEquipped(this.fighterData, this.fighterStats, this.itemInfoPrefab.equipmentInfo, this.Item);

		// A positive difference shows a green arrow pointing up, a negative one shows a red arrow
		// rotated 180 degrees, and zero hides the arrow.
		if(this.PowerDiff > 0)
		{
			this.arrowImg.gameObject.SetActive(true);
			this.arrowImg.color = Color.green;
			this.arrowImg.transform.localEulerAngles = Vector3.zero;
		}
		else if(this.PowerDiff < 0)
		{
			this.arrowImg.gameObject.SetActive(true);
			this.arrowImg.color = Color.red;
			this.arrowImg.transform.localEulerAngles = new Vector3(0,0,180);
		}
		else if(this.PowerDiff == 0)
		{
			this.arrowImg.gameObject.SetActive(false);
		}
	}

	private void OnTouch(GameObject _source)
	{
		// The state flips before the broadcast. This row is also subscribed, so its own handler
		// runs too; on equip the ids match and the mark stays true.
		this.isEquipped = !this.isEquipped;

		if(onSelectItem != null)
		{
			if(this.isEquipped)
			{
				onSelectItem(this.Item, this.slot);
			}
			else
			{
				onSelectItem(null, this.slot);
			}
		}

		EquipableItemPrefab prefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(this.Item.objPath);

		// Eligibility is checked again after each tap. A row that fails it swaps to the rank-error
		// handler and leaves the selection event, so later selections no longer update it.
		this.isEquipable = prefab != null && this.fighterData.CanEquip(prefab);

		if(!this.isEquipable)
		{
			this.arrowParent.SetActive(false);
			this.DisableWeapon("FIGHTER_WEAPON_RANK_INFO", Color.red);

			this.btn.OnClickEvent += this.OnTouchDisabled;
			this.btn.OnClickEvent -= this.OnTouch;
			onSelectItem -= this.OnEquippItemHandler;
		}
	}

	private void OnTouchDisabled(GameObject _source)
	{
		ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FIGHTER_WEAPON_ERROR_RANK"), false);
	}

	/// <summary>
	/// Forwards this row's item to any onItemInfo listeners.
	/// </summary>
	public override void HandleInfoButtonClicked(GameObject _source)
	{
		if(onItemInfo != null)
		{
			onItemInfo(this.Item);
		}
	}
}
