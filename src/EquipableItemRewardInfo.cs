/*
 * Fills a chest reward entry for an equipable item. Initialize shows the item's level, rank, name,
 * main stat, rarity and fighter class, and a count above one, and it switches the listed wildcard
 * objects off for forge wildcards. SetThumbnail spawns the item asynchronously, then snapshots
 * either the sprite texture of a 2D item or the spawned 3D object.
 */
using UnityEngine.UI;
using UnityEngine;

public partial class EquipableItemRewardInfo : ChestRewardInfo
{
    protected override void Awake()
    {
        base.Awake();

        ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, thumbnail.transform as RectTransform);
    }

    public override void Initialize(RewardCollection _reward, bool _showThumbnailOnInitialize, bool _checkForErrors = false)
    {
        base.Initialize(_reward, _showThumbnailOnInitialize, _checkForErrors);

        EquipableReward equipmentReward = (EquipableReward)_reward.rewardType;
        EquipableItemDefinition itemDefinition = (EquipableItemDefinition)equipmentReward.itemPrefab.GetItemDefinition();

        // Show the Forge Wildcard stats only if it's meant for that
        bool wildcard = true;
        // wildcard ends up true only for items that are not forge wildcards. The listed objects
        // therefore stay active for ordinary items and are deactivated for wildcards.
        if(itemDefinition.isForgeWildCard)
        {
            wildcard = false;
        }

        for(int i = 0; i < forgeWildCardsObjectsToDisabled.Count; i++)
        {
            forgeWildCardsObjectsToDisabled[i].SetActive(wildcard);
        }

        level.text = itemDefinition.GetRelativeLevel().ToString();
        // The rank is shown one higher than minimumRankForEquip, so a value of 0 reads as "1".
        rank.text = (itemDefinition.minimumRankForEquip + 1).ToString();
        nameTxt.text = itemDefinition.GetLocalizedName();
        nameTxt.ArabicFix();
        mainStatDetail.Initialize(itemDefinition);

		// Images past the item's rarity index are dimmed to 0.2 alpha. With rarity 2 and five
		// images, indices 3 and 4 fade and indices 0 to 2 stay as they are.
		for(int i = (int)itemDefinition.rarity + 1; i < rarityImgs.Length; i++)
		{
			rarityImgs[i].Alpha(0.2f);
        }

        fighterTypeIcon.sprite = FighterManager.Instance.GetClassSprite(itemDefinition.canBeUsedBy);

		if (value != null)
		{
			// Here the count goes into the value label, and a count of 1 or less hides that label.
			if (_reward.quantity > 1)
			{
				value.text = "x" + _reward.quantity.ToString();
			}
			else
			{
				value.gameObject.SetActive(false);
			}
		}
    }

    protected override void SetThumbnail()
    {
        EquipableReward equipmentReward = Reward.rewardType as EquipableReward;

        base.SetThumbnail();

        EquipableItemData itemData = new EquipableItemData(equipmentReward.itemPrefab.infoPrefabPath);

        // Need to pass this in pixels - all other thumbnails are set up off the pixel scape on the thumbnail
        var size = ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, thumbnail.transform as RectTransform);
        itemCoroutine = GFFEquipableItemManager.Instance.CreateItemAsync(itemData, delegate(EquipableItem obj)
        {
            // A 2D item is snapshotted from its sprite texture, and the spawned object is
            // destroyed straight away. A 3D item is rendered from the object itself at the
            // measured pixel size.
            if(obj.itemPrefab.equipmentInfo.is2D)
            {
                thumbnail.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture);
                Destroy(obj.gameObject);
            }
            else
            {
                thumbnail.TakeSnapshot(itemData.objPath, obj.gameObject, THUMBNAIL_ID, false, _frameSize: size);
            }
     
        });
    }

    private const string THUMBNAIL_ID = "DEFAULT";
}
