/*
 * Shows one equipable item in a slot. Initialize looks up the item's prefab data, fills the rank,
 * level, class, main stat and forge texts, tints the frame by rarity and subscribes to the icon's
 * show and hide events. If no prefab data is found, the item is removed from the armory data and
 * the slot deactivates itself. ShowIcon builds the item object asynchronously and snapshots it
 * into the icon, killing any pending request first. DisableWeapon greys the slot and shows a
 * localized error, Reset undoes that, and CleanItem gives the slot an empty look.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFItemSlotBase : GFFSlotUI
{
    /// <summary>
    /// Set by Initialize and cleared by CleanItem; ShowIcon and the info button read it.
    /// </summary>
    public EquipableItemData Item { get; protected set; }

    /// <summary>
    /// Paired with OnDisable, so the info handler is attached only while the slot is active.
    /// </summary>
    protected virtual void OnEnable()
    {
        infoButton.OnClickEvent += HandleInfoButtonClicked;
    }

    public virtual void Initialize(EquipableItemData _item)
    {
        // Item is assigned first, so the thumbnail the content shows (onShow) is this item's, and it
        // is already set even when the slot hides itself below.
        Item = _item;
        content.SetActive(true);

        if (cross != null)
        {
            cross.gameObject.SetActive(false);
        }

        border.sprite = itemSelectedBorder;

        itemInfoPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);

        // On this path the rest of the setup, including the icon event subscriptions at the end,
        // is skipped.
        if (itemInfoPrefab == null)
        {
            GameFSM.gameData.RemoveArmoryItem(_item.id);
            gameObject.SetActive(false);
            return;
        }

        var stat = itemInfoPrefab.equipmentInfo.GetMainStat();
        // The stored rank is shown one higher, so a stored 0 displays as "1".
        rang.text = (itemInfoPrefab.equipmentInfo.minimumRankForEquip + 1).ToString();
        level.text = itemInfoPrefab.equipmentInfo.GetRelativeLevel().ToString();
        type.sprite = FighterManager.Instance.GetClassSprite(itemInfoPrefab.equipmentInfo.canBeUsedBy);

        if (stat != null)
        {
            // These objects are switched on here and off in the else branch, so a reused slot
            // doesn't keep the previous item's visibility.
            for (int i = 0; i < gameObjectsToDeactivateWhenNoMainStat.Length; i++)
            {
                gameObjectsToDeactivateWhenNoMainStat[i].SetActive(true);
            }

            statImg.sprite = stat.statModifier.fighterStat.sprite;
            // Non-additive stats are passed with _showPercentage set, so they display as
            // percentages.
            value.text = GetStatToShow(Item, stat, !stat.isAdditive);

            isEspecial.gameObject.SetActive(itemInfoPrefab.equipmentInfo.HasMoreThanOneStat());

            if (forgeLevel != null)
            {
                var actualForgeLevel = Item.GetForgeLevel(false);
                var maxForgeLevel = itemInfoPrefab.equipmentInfo.maxForgeLevel;
                // A forge level equal to the maximum shows "MAX"; otherwise it shows, for example,
                // "3/5".
                if (actualForgeLevel == maxForgeLevel)
                {
                    forgeLevel.text = "MAX";
                }
                else
                {
                    forgeLevel.text = string.Format("{0}/{1}", Item.GetForgeLevel(false), itemInfoPrefab.equipmentInfo.maxForgeLevel);
                }
            }
         }
        else
        {
            for (int i = 0; i < gameObjectsToDeactivateWhenNoMainStat.Length; i++)
            {
                gameObjectsToDeactivateWhenNoMainStat[i].SetActive(false);
            }
        }

        var color = GFFEquipableItemManager.Instance.GetColorForRarity(itemInfoPrefab.equipmentInfo.rarity);
        border.color = color;
        typeCircle.color = color;
        levelBox.color = color;
        infoButton.GetComponent<Image>().color = color;

        if (icon.GetComponent<ScrollAutoHideElement>() != null)
        {
            icon.GetComponent<ScrollAutoHideElement>().ForceRefresh();
        }

        // The thumbnail is drawn right away only in this case; otherwise it waits for the icon's
        // onShow event.
        if (showThumbnailAlways && icon.enabled)
        {
            ShowIcon();
        }

        if (itemInfoPrefab.equipmentInfo.isForgeWildCard)
        {
            if (levelGameobject != null && rankGameobject != null) {
                levelGameobject.SetActive(false);
                rankGameobject.SetActive(false);
            }
        }
        else 
        {
            if (levelGameobject != null && rankGameobject != null) {
                levelGameobject.SetActive(true);
                rankGameobject.SetActive(true);
            }
        }

        // From here on, ShowIcon and RemoveCoroutine follow the icon's visibility; OnDestroy
        // removes both handlers.
        icon.onShow += ShowIcon;
        icon.onHide += RemoveCoroutine;
    }

    public virtual void HandleInfoButtonClicked(GameObject _source)
    {
        CityHud.Instance.itemDetailInfoWindow.Open(Item);
    }

    void OnDisable()
    {
        infoButton.OnClickEvent -= HandleInfoButtonClicked;
    }

    void OnDestroy()
    {
        icon.onShow -= ShowIcon;
        icon.onHide -= RemoveCoroutine;
    }

    public void ShowIcon()
    {
        // Any earlier request is killed before a new one is started and stored in itemCoroutine.
        RemoveCoroutine();

        itemCoroutine = GFFEquipableItemManager.Instance.CreateItemAsync(Item, (obj) =>
        {
            // A null result leaves the icon as it is.
            if (obj == null)
            {
                return;
            }

            // For 2D items the snapshot uses the sprite's texture, and the temporary object is
            // then destroyed. 3D objects are handed to the snapshot under the key objPath plus
            // "_Inventory" and are not destroyed here.
            if (obj.itemPrefab.equipmentInfo.is2D)
            {
                icon.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture, 1f);

                Destroy(obj.gameObject);
            }
            else
            {
				icon.TakeSnapshot(Item.objPath + "_Inventory", obj.gameObject, "DEFAULT", false, new Vector2(), false, null);
            }
        }, true, string.Empty);
    }

    public void RemoveCoroutine()
    {
        if (itemCoroutine != null)
        {
            itemCoroutine.Kill();
            itemCoroutine = null;
        }
    }

    /// <summary>
    /// Undoes DisableWeapon. A null material makes each graphic fall back to its default material.
    /// </summary>
    public virtual void Reset()
    {
        foreach (MaskableGraphic mg in imagesToChangeMaterial)
        {
            mg.material = null;
        }

        value.gameObject.SetActive(true);
        statImg.gameObject.SetActive(true);

        if (disabledText != null)
        {
            disabledText.gameObject.SetActive(false);
        }

        if (forgeLevel != null)
        {
            forgeIcon.gameObject.SetActive(true);
            forgeLevel.gameObject.SetActive(true);
        }
    }

    public virtual void DisableWeapon(string _error, Color _color)
    {
        foreach (MaskableGraphic mg in imagesToChangeMaterial)
        {
            mg.material = blackAndWhiteMaterial;
        }

        value.gameObject.SetActive(false);
        isEspecial.gameObject.SetActive(false);
        statImg.gameObject.SetActive(false);

        disabledText.gameObject.SetActive(true);
        disabledText.color = _color;
        // _error is a localization key handed to CustomLocalization, not display text.
        disabledText.GetComponent<CustomLocalization>().SetKey(_error);

        if (forgeLevel != null)
        {
            forgeIcon.gameObject.SetActive(false);
            forgeLevel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Initialize reverses this by showing content and hiding the cross.
    /// </summary>
    public void CleanItem()
    {
        border.sprite = emptySlot;
        Item = null;
        itemInfoPrefab = null;

        statImg.sprite = null;
        value.text = string.Empty;

        isEspecial.gameObject.SetActive(false);

        Color c = Color.white;

        border.color = c;
        infoButton.GetComponent<Image>().color = c;

        content.SetActive(false);
        cross.gameObject.SetActive(true);
    }

    /// <summary>
    /// Click handler; _source is ignored and a fixed localized forge error is shown.
    /// </summary>
    public void OnClikItemError(GameObject _source)
    {
        ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FORGE_LEVEL_ERROR"), false);
    }

    public void OnClickItemEquiped(GameObject _source)
    {
        ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("FORGE_EQUIP_ERROR"), false);
    }

    public string GetStatToShow(EquipableItemData _item, FighterStatModifierSO.SerializableFighterStatModifier _stat, bool _showPercentage)
    {
        float normalValue = _stat.GetValue(_item.GetForgeLevel(false));
        string value = string.Empty;

        if (_showPercentage)
        {
            // The multiplier is shown as a change from 1, for example 1.25 gives "25 %" and 0.5
            // gives "-50 %"; the cast truncates toward zero.
            int intValue = (int)((normalValue - 1f) * 100f);
            value = string.Format("{0} %", intValue);
        }
        else
        {
            // The cast truncates, so 12.9 shows as "12".
            int intValue = (int)normalValue;
            value = intValue.ToString();
        }

        return value;
    }
}
