/*
 * Sets up one item slot in a forge selection list. Initialize uses the forgeability, equipped and
 * lock flags to choose the slot's look and its click handler. Reset and OnDestroy remove all three
 * handlers so a reused slot never stacks them, and OnClickItem passes the item to the owning
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeItemBase : GFFItemSlotBase
{
    public void Initialize(EquipableItemData _item, GFFForgeItemBaseWindow _window, bool canBeForged, bool _isSelectable, bool _isEquiped, bool _isLockedByUser, string _error)
    {
        base.Initialize(_item);
        window = _window;

        // The error label and its marker are cleared first so a reused slot starts without the
        // previous item's state.
        Text _textErrorName = notSelectable.GetComponent<Text>();
        _textErrorName.text = string.Empty;
        notSelectable.SetActive(false);

        if (!_isSelectable)
        {
            notSelectable.SetActive(true);
            this.btn.interactable = false;
        }

        if (_isSelectable && _isEquiped && canBeForged)
        {
            notSelectable.SetActive(true);
            // Localization is turned off so it cannot replace the _error text written next.
            notSelectable.GetComponent<CustomLocalization>().enabled = false;
            _textErrorName.text = _error;
            _textErrorName.ArabicFix();
        }

        // Only one branch runs: an equipped item with no error that cannot be forged and isn't
        // user-locked falls through to the red FORGE branch.
        if (_isEquiped && _error != null && !canBeForged)
        {
            DisableWeapon(_error, Color.white, "EQUIPPED");
            btn.OnClickEvent += OnClickItemEquiped;
        }
        else if (!canBeForged && !_isLockedByUser)
        {
            btn.OnClickEvent += OnClikItemError;
            DisableWeapon(_error, Color.red, "FORGE");
        }
        else if (!_isLockedByUser)
        {
            btn.OnClickEvent += OnClickItem;
        }
        else
        {
            DisableWeapon("_LOCKEDITEM", Color.white, "LOCKED");
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (Item != null)
        {
            if (Item.locked && CityHud.Instance.forgeSecondaryItemWindow.IsOpened)
            {
                DisableWeapon("_LOCKEDITEM", Color.white, "LOCKED");
            }
        }
    }

    public override void Reset()
    {
        base.Reset();

        btn.OnClickEvent -= OnClickItem;
        btn.OnClickEvent -= OnClikItemError;
        btn.OnClickEvent -= OnClickItemEquiped;
    }

    private void OnDestroy()
    {
        btn.OnClickEvent -= OnClickItem;
        btn.OnClickEvent -= OnClickItemEquiped;
        btn.OnClickEvent -= OnClikItemError;
    }

    public void DisableWeapon(string _error, Color _color, string type)
    {
        base.DisableWeapon(_error, _color);

        // LOCKED has no case, so it gets only the base effect.
        switch (type)
        {
            case "FORGE":
                forgeError.SetActive(true);
                break;
            case "EQUIPPED":
                notSelectable.SetActive(true);
                break;
        }
    }

    public virtual void OnClickItem(GameObject _source)
    {
        // Locked items ignore clicks while the secondary forge window is open.
        if (Item.locked)
        {
            if (CityHud.Instance.forgeSecondaryItemWindow.IsOpened)
            {
                return;
            }
        }

        window.OnSelectedItemClick(this, Item);
    }
}
