using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Main base class for all our consumable item slot! It contains the basic behaviours for all the "slots" in the inventory section! This particular version is for fighter-consumable items
/// </summary>
public partial class GFFConsumableSlotBase : GFFSlotUI
{
    public ConsumableItemData Item { get; protected set; }

    void OnEnable()
    {
    }

    public virtual void Initialize(ConsumableItemData _item)
    {
        // The slot may have been cleared before, so the content is shown again and the empty cross
        // is hidden.
        content.SetActive(true);

        if (cross != null)
        {
            cross.gameObject.SetActive(false);
        }

        border.sprite = itemSelectedBorder;
        Item = _item;
        // Item is assigned before this lookup, so a slot hidden for a missing prefab still keeps
        // its data.
        itemInfoPrefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);

        // If we are missing an item prefab for whatever reason, don't initialize!!
        if (itemInfoPrefab == null)
        {
            gameObject.SetActive(false);
            return;
        }

        ConsumableItemPrefab consumableItem = itemInfoPrefab;
        Color rarityColor = GFFConsumableItemManager.Instance.GetColorForRarity(consumableItem.GetConsumableItemDefinition().rarity);
        border.color = rarityColor;

        typeCircle.color = rarityColor;
        levelBox.color = rarityColor;
        infoButton.GetComponent<Image>().color = rarityColor;

        // Refreshes visibility right away so that icon.enabled below reflects the current scroll
        // position.
        if (icon.GetComponent<ScrollAutoHideElement>() != null)
        {
            icon.GetComponent<ScrollAutoHideElement>().ForceRefresh();
        }

        // Only loads the thumbnail up front when the icon is visible; otherwise onShow triggers it
        // later.
        if (showThumbnailAlways && icon.enabled)
        {
            ShowIcon();
        }

        // These handlers are added on every Initialize and removed only in OnDestroy, so
        // reinitializing the same slot adds them again.
        icon.onShow += ShowIcon;
        icon.onHide += RemoveCoroutine;
    }

    public virtual void HandleInfoButtonClicked(GameObject _source)
    {
    }

    void OnDisable()
    {
    }

    private void OnDestroy()
    {
        icon.onShow -= ShowIcon;
        icon.onHide -= RemoveCoroutine;
    }

    public void ShowIcon()
    {
        // Any pending load is stopped first so an earlier item's snapshot cannot land on this
        // slot.
        RemoveCoroutine();
        itemCoroutine = GFFConsumableItemManager.Instance.CreateItemAsync(Item, delegate(ConsumableItem obj)
        {
            // If we failed to load the item prefab for some reason, we won't generate a snapshot.
            if (obj != null)
            {
                // 2D items take their sprite texture directly; 3D items are rendered into a
                // snapshot cached under the item path key.
                if (obj.itemPrefab.GetConsumableItemDefinition().is2D)
                {
                    icon.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture);

                    // Now we kill the instance since we just need the screenshot:
                    Destroy(obj.gameObject);
                }
                else
                {
                    // item prefab can be prefab for shards or consumable###
                    icon.TakeSnapshot(Item.objPath + "_Inventory", obj.gameObject, "DEFAULT");
                }
            }
        });
    }

    /// <summary>
    /// Safe to call repeatedly; it also runs when the icon scrolls out of view.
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
    /// Greys the slot with the black and white material; the warning text is shown only when a
    /// non-empty error key is given.
    /// </summary>
    public virtual void DisableConsumable(string _error, Color _color)
    {
        MaskableGraphic[] images = imagesToChangeMaterial;

        for (int i = 0; i < images.Length; i++)
        {
            MaskableGraphic img = images[i];
            img.material = blackAndWhiteMaterial;
        }

        value.color = _color;
        statImg.color = Color.gray;
        isEspecial.gameObject.SetActive(false);
        level.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(_error))
        {
            disabledText.gameObject.SetActive(true);
            disabledText.color = _color;
            disabledText.GetComponent<CustomLocalization>().SetKey(_error);
        }
    }

    /// <summary>
    /// Returns the slot to its empty look and drops the item and prefab references; cross must be
    /// assigned here, unlike in Initialize.
    /// </summary>
    public void CleanItem()
    {
        Color defaultColor;
        statImg.sprite = null;
        value.text = string.Empty;
        isEspecial.gameObject.SetActive(false);
        defaultColor = Color.white;
        border.color = defaultColor;
        infoButton.GetComponent<Image>().color = defaultColor;
        content.SetActive(false);
        cross.gameObject.SetActive(true);
        border.sprite = emptySlot;
        Item = null;
        itemInfoPrefab = null;
    }

    public void OnClikItemError(GameObject _source)
    {
    }

    public void OnClickItemEquiped(GameObject _source)
    {
    }

    public string GetStatToShow(ConsumableItemData _item, FighterStatModifierSO.SerializableFighterStatModifier _stat, bool _showPercentage)
    {
        string statToShow = string.Empty;
        return statToShow;
    }

    private void ShowIcon(ConsumableItem obj)
    {
        // If we failed to load the item prefab for some reason, we won't generate a snapshot.
        if (obj != null)
        {
            if (obj.itemPrefab.GetConsumableItemDefinition().is2D)
            {
                icon.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture);

                // Now we kill the instance since we just need the screenshot:
                Destroy(obj.gameObject);
            }
            else
            {
                // item prefab can be prefab for shards or consumable###
                icon.TakeSnapshot(Item.objPath + "_Inventory", obj.gameObject, "DEFAULT");
            }
        }
    }
}
