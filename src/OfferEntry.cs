/*
 * Drives one editable offer row by listening to its quantity field, dropdown and remove button.
 * Each edit becomes a parameterless OnSomethingChange, and a remove click becomes OnDeleteItem
 * carrying the row itself. Handlers are attached in OnEnable and detached in OnDisable, so a
 * disabled row raises nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class OfferEntry : MonoBehaviour
{
    public delegate void SomethingChange();
    public event SomethingChange OnSomethingChange;

    public delegate void DeleteItem(OfferEntry _entry);
    public event DeleteItem OnDeleteItem;

    public void OnEnable()
    {
        quantity.onValueChanged.AddListener(OnStringChange);
        removeButton.OnClickEvent += OnClickRemove;
        value.onValueChanged.AddListener(OnIntChange);
    }

    public void OnDisable()
    {
        removeButton.OnClickEvent -= OnClickRemove;
        quantity.onValueChanged.RemoveListener(OnStringChange);
        value.onValueChanged.RemoveListener(OnIntChange);
    }

    private void OnClickRemove(GameObject _source)
    {
        if (OnDeleteItem != null) {
            OnDeleteItem(this);
        }
    }

    private void OnStringChange(string _s)
    {
        OnValueChange();
    }

    private void OnIntChange(int _i)
    {
        Dropdown.OptionData tmpData = value.options[_i];
        if (type == EntryType.statue) {
            image.sprite = tmpData.image;
        }
        else  {
            Rarity tmpRarity = Rarity.R1;
            // Statue rows show the chosen option's sprite, while other rows map dropdown index 0–4
            // to R1–R5. Picking index 2 tints the image with the R3 color, and any other index
            // keeps the R1 default.
            switch (_i)
            {
                case 0: tmpRarity = Rarity.R1; break;
                case 1: tmpRarity = Rarity.R2; break;
                case 2: tmpRarity = Rarity.R3; break;
                case 3: tmpRarity = Rarity.R4; break;
                case 4: tmpRarity = Rarity.R5; break;
            }
            image.color = GFFEquipableItemManager.Instance.GetColorForRarity(tmpRarity);
        }

        OnValueChange();
    }

    private void OnValueChange()
    {
        if (OnSomethingChange != null) {
            OnSomethingChange();
        }
    }
}
