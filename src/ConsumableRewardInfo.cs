/*
 * Fills a chest reward entry for a consumable. Initialize casts the reward to a consumable reward
 * and writes the item's localized name, value, quantity and icon into the entry, plus a duration
 * for boosters. SetThumbnail spawns the item asynchronously and snapshots it into the thumbnail at
 * the thumbnail's on-screen size in pixels.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ConsumableRewardInfo : ChestRewardInfo
{
    protected override void Awake()
    {
        base.Awake();

        ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, thumbnail.transform as RectTransform);
    }

    public override void Initialize(RewardCollection _reward, bool _showThumbnailOnInitialize, bool _checkForErrors = false)
    {
        base.Initialize(_reward, _showThumbnailOnInitialize, _checkForErrors);

        // Item Details
        ConsumableReward consumableRewards = (ConsumableReward)_reward.rewardType;
        ConsumableItemDefinition consumableDefinition = (ConsumableItemDefinition)consumableRewards.itemPrefab.GetItemDefinition();

        // The name, value and quantity labels are null-checked, so a prefab may leave them out.
        // consumableImage and the booster widgets are used without a check.
        if (nameTxt != null)
        {
            nameTxt.text = RebornLocalization.Get(consumableDefinition.itemKey);
            nameTxt.ArabicFix();
        }

        if (value != null)
        {
            value.text = consumableDefinition.GetFormattedValue();
            value.color = consumableDefinition.valueColor;
        }

        if (quantity != null)
        {
            // - dont show 1x (we dont show this for any items) 
            if(_reward.quantity > 1)
                quantity.text = string.Format("x{0}", _reward.quantity.ToString());
            else
                quantity.gameObject.SetActive(false);
        }

        consumableImage.sprite = consumableRewards.itemPrefab.consumableIcon;

        if (consumableDefinition.IsBooster())
        {
            boostersDurationLabel.gameObject.SetActive(true);
            boosterIcon.SetActive(true);

            ConsumableBooster booster = consumableDefinition as ConsumableBooster;
            // The booster's formatted duration is followed by an "H" suffix.
            boostersDurationLabel.text = string.Format("{0}{1}", booster.GetFormmatedDuration(), "H");
        }
        else
        {
            boostersDurationLabel.gameObject.SetActive(false);
            boosterIcon.SetActive(false);
        }
    }

    protected override void SetThumbnail()
    {
        ConsumableReward consumableRewards = Reward.rewardType as ConsumableReward;

        base.SetThumbnail();

        ConsumableItemData itemData = new ConsumableItemData(consumableRewards.itemPrefab.infoPrefabPath);

        // Need to pass this in pixels - all other thumbnails are set up off the pixel scape on the thumbnail
        var size = ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, thumbnail.transform as RectTransform);
        // The returned coroutine is kept in itemCoroutine. The snapshot is taken only inside the
        // callback, once the item exists, using the size measured before the request.
        itemCoroutine = GFFConsumableItemManager.Instance.CreateItemAsync(itemData, delegate(ConsumableItem obj)
        {
            thumbnail.TakeSnapshot(itemData.objPath, obj.gameObject, THUMBNAIL_ID, false, _frameSize: size);
        });
    }

    private static readonly string THUMBNAIL_ID = "DEFAULT";
}
