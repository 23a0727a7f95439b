/*
 * Fills one featured reward cell of an offer window from a chest reward entry. Initialize turns
 * the entry's path into item data and a prefab, starts an asynchronous thumbnail render through
 * TakeSnaptshot, then writes the quantity and the rarity stars. It then branches on whether the
 * definition is a booster. Boosters show a formatted value, a duration in hours and the time
 * section, while other consumables show a value scaled by 100 and hide the time section. In both
 * branches the icon, text colour and value visibility depend on the healing, training or XP type.
 */
using UnityEngine;
using UnityEngine.UI;
public partial class GameOfferWindowContentFeatured : MonoBehaviour
{
    public void Initialize(ChestReward.ItemOrLootTable _item)
    {
        // Data for treasures
        ConsumableItemData data = new ConsumableItemData(_item.itemOrPath);
        ConsumableItemPrefab itemPefab = GFFConsumableItemManager.Instance.GetItemPrefabObjectData(data.objPath);

        Rarity rarity = itemPefab.GetConsumableItemDefinition().rarity;

        // The thumbnail arrives later through a callback, so the rest of the cell is filled
        // without waiting for it.
        TakeSnaptshot(data, itemThumbnail);

        itemQuantityText.text = string.Format("x{0}", _item.quantityOrRolls.ToString());

        // Every star is first reset to starColorOn so a reused cell keeps no colours from an
        // earlier item. The next loop then sets the first rarity hash code plus one stars to
        // starColorOff, so a hash code of 2 turns stars 0, 1 and 2 off.
        for (int i = 0; i < rarityStars.Length; i++)
        {
            rarityStars[i].color = starColorOn;
        }
        for (int i = 0; i < rarity.GetHashCode() + 1; i++)
        {
            rarityStars[i].color = starColorOff;
        }

        if (itemPefab.GetConsumableItemDefinition().IsBooster())
        {
            // Data for boosters
            ConsumableBoosterPrefab consumableBoosterPrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableBoosterPrefab>(data.objPath);
            itemTypeImage.sprite = boosterSprite;

            itemValueText.text = consumableBoosterPrefab.consumableDef.GetFormattedValue();
            // The duration is followed by "H", so a duration of 24 is shown as "24H".
            boosterDuration.text = string.Format("{0}H", consumableBoosterPrefab.consumableDef.duration.ToString());

            switch (consumableBoosterPrefab.consumableDef.boosterType)
            {
                case BoosterType.HEALING:
                {
                    consumableTypeImage.sprite = healingSprite;
                    itemValueText.color = healthColor;
                    itemValueText.gameObject.SetActive(true);
                }
                break;

                case BoosterType.TRAINING:
                {
                    consumableTypeImage.sprite = trainingSprite;
                    // Training items show only their icon; the value text is hidden and keeps
                    // whatever text and colour it had before.
                    itemValueText.gameObject.SetActive(false);
                }
                break;

                case BoosterType.XP:
                {
                    consumableTypeImage.sprite = xpSprite;
                    itemValueText.color = xpColor;
                    itemValueText.gameObject.SetActive(true);
                }
                break;

            }

            TimeSection.SetActive(true);
        }
        else
        {
            // Data for consumables
            ConsumableItemPrefab consumablePrefab = GFFConsumableItemManager.Instance.GetConsumablePrefab<ConsumableItemPrefab>(data.objPath);

            switch (consumablePrefab.GetConsumableItemDefinition().type)
            {
                case ConsumableType.HEALING:
                {
                    consumableTypeImage.sprite = healingSprite;
                    itemValueText.color = healthColor;
                    itemValueText.gameObject.SetActive(true);
                    // The definition value is read as a fraction, so 0.25 is shown as "25 %".
                    itemValueText.text = (consumablePrefab.GetConsumableItemDefinition().value * 100f) + " %";
                }
                break;

                case ConsumableType.TRAINING:
                {
                    consumableTypeImage.sprite = trainingSprite;
                    itemValueText.gameObject.SetActive(false);
                }
                break;

                case ConsumableType.XP:
                {
                    consumableTypeImage.sprite = xpSprite;
                    itemValueText.color = xpColor;
                    itemValueText.gameObject.SetActive(true);
                    // Same scaling but without the percent sign, so 0.5 is shown as "50".
                    itemValueText.text = (consumablePrefab.GetConsumableItemDefinition().value * 100f).ToString();
                }
                break;
            }
            itemTypeImage.sprite = consumableSprite;
            TimeSection.SetActive(false);
        }
    }

    private void TakeSnaptshot(ConsumableItemData _item, Thumbnail _thumbail)
    {
        // Creates the item asynchronously; if creation yields null the callback returns early and
        // the thumbnail is left unchanged.
        SmartCoroutine generateSmartCoroutine = GFFConsumableItemManager.Instance.CreateItemAsync(_item, delegate (ConsumableItem obj)
        {
            if (obj == null)
            {
                return;
            }

            // The HUD camera is needed to measure the thumbnail's rect in pixels, so the thumbnail
            // manager is initialized on first use if the camera is missing.
            if (ThumbnailManager.Instance.hudCamera == null)
            {
                ThumbnailManager.Instance.Initialize();
            }

            Vector2 viewPortSize = ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, _thumbail.GetComponent<RectTransform>());
            // The snapshot is keyed by the item's path plus "_Inventory" and rendered at the
            // thumbnail's pixel size.
            _thumbail.TakeSnapshot(_item.objPath + "_Inventory", obj.gameObject, "DEFAULT", false, viewPortSize, false, null);
        }, true, string.Empty);
    }
}
