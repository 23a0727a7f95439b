/*
 * Drives one equipment slot. Initialize sets the locked or unlocked look and, when an item is
 * present, renders it into a thumbnail through an asynchronous load. A touch marks the slot
 * selected and raises a static event carrying its slot type. The thumbnail's onShow and onHide
 * callbacks re-render or tear down that load, and they are unsubscribed by Initialize without an
 * item, by Close or by OnDestroy. Each render first cancels the previous load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailSlot : MonoBehaviour
{
    public delegate void OnSlotTouch(SlotType _slotType);
    /// <summary>
    /// Static, so one subscriber hears touches from every slot instance.
    /// </summary>
    public static event OnSlotTouch onSlotTouch;

    [SerializeField] private Text unlockAtLevelTxt;
    [SerializeField] private GameObject unlockedGrp;
    [SerializeField] private GameObject lockedGrp;
    [SerializeField] private Image defaultItemImg;
    [SerializeField] public RebornButton btn;
    [SerializeField] private Image selectedImg;
    [SerializeField] private Thumbnail itemThumbnail;
    [SerializeField] private SlotType slotType;

    public bool IsLocked { get; private set; }

    public void Initialize(EquipableItemData _item, int _unlockAtLvl = 0, bool _unlocked = true)
    {
        // When locked, item is not reassigned; the locked group and the unlock level are shown
        // instead.
        IsLocked = !_unlocked;
        bool _ifItemExist = _item != null;

        if (!IsLocked)
        {
            item = _item;

            if (_ifItemExist)
            {
                itemThumbnail.gameObject.SetActive(true);
                ShowThumbnail();
                // Any earlier registration is removed first, so at most one stays; the next call
                // without an item, Close or OnDestroy removes it.
                itemThumbnail.onShow -= ShowThumbnail;
                itemThumbnail.onHide -= RemoveCoroutine;
                itemThumbnail.onShow += ShowThumbnail;
                itemThumbnail.onHide += RemoveCoroutine;
            }

        }

        if (!_ifItemExist)
        {
            itemThumbnail.onShow -= ShowThumbnail;
            itemThumbnail.onHide -= RemoveCoroutine;
            itemThumbnail.gameObject.SetActive(false);
        }

        unlockedGrp.SetActive(!IsLocked);
        lockedGrp.SetActive(IsLocked);
        defaultItemImg.gameObject.SetActive(!_ifItemExist);
        btn.interactable = !IsLocked;

        if (IsLocked)
            unlockAtLevelTxt.text = FighterManager.Instance.GetReadableRankAndMetaLevel(_unlockAtLvl);
    }

    public void Close()
    {
        // Forced so the selection image is hidden even if isSelected already reads false.
        Select(false, true);

        itemThumbnail.Remove(false);

        if (item != null)
        {
            itemThumbnail.onShow -= ShowThumbnail;
            itemThumbnail.onHide -= RemoveCoroutine;
        }
    }

    private void OnEnable()
    {
        btn.OnClickEvent += OnTouch;
    }

    private void OnDisable()
    {
        btn.OnClickEvent -= OnTouch;
    }

    private void OnDestroy()
    {
        if (item != null)
        {
            itemThumbnail.onShow -= ShowThumbnail;
            itemThumbnail.onHide -= RemoveCoroutine;
        }
    }

    public void Select(bool _select, bool _force = false)
    {
        if (!_force)
        {
            // Without force, asking for the current state does nothing, so repeated touches leave
            // the slot selected.
            if (_select == isSelected) return;
        }

        isSelected = _select;
        selectedImg.gameObject.SetActive(_select);
    }

    private void ShowThumbnail()
    {
        // An inactive slot starts no load.
        if (gameObject.activeSelf)
        {
            RemoveCoroutine();

            itemCoroutine = GFFEquipableItemManager.Instance.CreateItemAsync(item, (obj) => {
                // The slot may have been cleared while the load ran, so a late result is dropped.
                if (item == null)
                    return;

                if (obj == null)
                    return;

                if (obj.itemPrefab.equipmentInfo.is2D)
                {
                    float scaleX = 1f;
                    // UTIL2 sprites are drawn at 60% width, while other 2D items keep a scale of
                    // 1.
                    if (obj.itemPrefab.equipmentInfo.type == EquipableType.UTIL2) scaleX = 0.6f;

                    itemThumbnail.TakeSnapshot(obj.GetComponent<SpriteRenderer>().sprite.texture, scaleX);

                    // The 2D instance is only needed for its texture, so it is destroyed after the
                    // snapshot.
                    GameObject.Destroy(obj.gameObject);
                }
                else
                {
                    itemThumbnail.TakeSnapshot(item.objPath, obj.gameObject, "DEFAULT_SLOT", false, default(Vector2), false);
                }

            }, true);
        }
    }

    private void RemoveCoroutine()
    {
        if (itemCoroutine != null)
        {
            itemCoroutine.Kill();
        }

        itemThumbnail.DestroyThumbnail();

        // Cleared so a later call does not kill the finished handle again.
        itemCoroutine = null;
    }

    private void OnTouch(GameObject _source)
    {
        Select(true);

        // Raised after selecting, so listeners already see this slot as selected.
        if (onSlotTouch != null)
        {
            onSlotTouch(slotType);
        }
    }
}
