/*
 * Fills a forge slot with an equipable item. It looks up the item's prefab data to show the main
 * stat, its value and a rarity colour, and shows a marker when the item has more than one stat.
 * The info button opens the item view. The icon's show and hide events start and cancel an async
 * item load whose result becomes the icon snapshot, and CleanItem returns the slot to its empty
 * look.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class GFFForgeItemSlot : MonoBehaviour
{

    public virtual void Initialize(EquipableItemData _item)
    {
        content.SetActive(true);
        cross.gameObject.SetActive(false);
        border.sprite = itemSelectedBorder;
        item = _item;
        itemInfoPrefab = GFFEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        FighterStatModifierSO.SerializableFighterStatModifier _mainStat = itemInfoPrefab.equipmentInfo.GetMainStat();
        statImg.sprite = _mainStat.statModifier.fighterStat.sprite;
        value.text = _mainStat.GetValue(0).ToString();
        isEspecial.gameObject.SetActive(itemInfoPrefab.equipmentInfo.HasMoreThanOneStat());
        background.color = Color.white;
        Color _infoButtonColor = GFFEquipableItemManager.Instance.GetColorForRarity(itemInfoPrefab.equipmentInfo.rarity);
        border.color = _infoButtonColor;
        infoButton.GetComponent<Image>().color = _infoButtonColor;
        infoButton.OnClickEvent += HandleInfoButtonClicked; 
        // Starts the load at once when the icon is already enabled; the onShow hook below covers
        // later showings.
        if (icon.enabled)
            ShowIcon();
        icon.onShow += ShowIcon;
        icon.onHide += RemoveCoroutine;
    }

    private void HandleInfoButtonClicked(GameObject _source)
    {
        CityHud.Instance.FighterWindow.OpenItemView(item);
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

    void ShowIcon()
    {
        // Cancels any pending load first, so only the newest callback writes the snapshot.
        RemoveCoroutine();
        itemCoroutine = GFFEquipableItemManager.Instance.CreateItemAsync(item, (obj) =>
        {
            if (obj != null)
            {
                // 2D items are snapshotted from their sprite texture, and the spawned object is
                // then destroyed. 3D objects are passed in whole under the key objPath plus
                // "_Inventory".
                if (obj.itemPrefab.equipmentInfo.is2D)
                {
                    icon.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture);
                    GameObject.Destroy(obj.gameObject);
                }
                else
                {
                    icon.TakeSnapshot(item.objPath + "_Inventory", obj.gameObject, "DEFAULT");
                }
            }
        });
    }

    void RemoveCoroutine()
    {
        // Nulling the field afterwards lets repeated calls see that no load is pending.
        if (itemCoroutine != null)
            itemCoroutine.Kill();
        itemCoroutine = null;
    }

    public void CleanItem()
    {
        statImg.sprite = null;
        content.SetActive(false);
        cross.gameObject.SetActive(true);
        border.sprite = emptySlot;
        background.color = Color.white;
        Color _defaultInfoButtonColor = Color.white;
        border.color = _defaultInfoButtonColor;
        infoButton.GetComponent<Image>().color = _defaultInfoButtonColor;
        value.text = string.Empty;
        isEspecial.gameObject.SetActive(false);
    }
}
