/*
 * Scroller entry for a featured item. Whenever the scroller gives it a new index, it asks its
 * GameOfferItemsScroll manager to render that index's item into the entry's thumbnail, so
 * SetManager must run before indices are assigned. ConfigureTemplate is an empty hook that Setup
 * runs after the base setup.
 */
using UnityEngine;

public partial class FeaturedSpecialItemInfo : UIScrollerItem
{
    #region PUBLIC METHODS
    public void SetManager(GameOfferItemsScroll _manager)
    {
        manager = _manager;
    }

    public override void Setup()
    {
        base.Setup();
        ConfigureTemplate();
    }

    protected override void OnIndexChanged(int index)
    {
        base.OnIndexChanged(index);

        // No snapshot is taken without a manager or while the manager is inactive in the
        // hierarchy.
        if (manager != null && manager.gameObject.activeInHierarchy)
        {
            manager.TakeSnaptshot(manager.GetItemDataByIndex(index), itemThumbnail);
        }
    }

    public virtual void ConfigureTemplate()
    {

    }

    /// <summary>
    /// Loads the item asynchronously; once the object arrives, it renders it into the thumbnail at
    /// the thumbnail's on-screen pixel size. A null result is ignored.
    /// </summary>
    private void TakeSnaptshot(EquipableItemData _item, Thumbnail _thumbail)
    {
        SmartCoroutine itemLoadCoroutine = GFFEquipableItemManager.Instance.CreateItemAsync(_item, (obj) =>
        {
            if (obj != null)
            {
                // The HUD camera is initialized on first need because the pixel size is measured
                // through it.
                if (ThumbnailManager.Instance.hudCamera == null)
                {
                    ThumbnailManager.Instance.Initialize();
                }
                Vector2 itemSize = ObjectRenderer.GetRectTransformSizeInPixels(ThumbnailManager.Instance.hudCamera, _thumbail.GetComponent<RectTransform>());
                _thumbail.TakeSnapshot(_item.objPath + "_Inventory", obj.gameObject, "DEFAULT", false, itemSize);
            }
        });
    }

    #endregion
}
