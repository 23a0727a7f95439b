/*
 * Represents one booster line in a configurator list: Initialize binds it to a consumable and its
 * owning configurator, GetItem turns the line into a reward entry, and quantity edits are
 * forwarded as OnSomethingChange.
 */
using System;
using UnityEngine;

public partial class OfferEntryBooster : MonoBehaviour
{
    public delegate void SomethingChange();
    public event SomethingChange OnSomethingChange;

    ConsumableItemData item;
    OfferEntryBoosterConfigurator content;

    public void OnEnable()
    {
        removeButton.OnClickEvent += OnRemoveClick;
        quantity.onValueChanged.AddListener(OnValueChange); 
    }

    public void OnDisable()
    {
        removeButton.OnClickEvent -= OnRemoveClick;
        quantity.onValueChanged.RemoveListener(OnValueChange); 
    }

    public void Initialize(ConsumableItemData _consumable, OfferEntryBoosterConfigurator _content)
    {
        item = _consumable;
        content = _content;
        string[] path = item.objPath.Split('/');
        // The label is the last '/' segment of objPath, so "a/b/Potion" shows "Potion", and a path
        // without '/' shows whole.
        boostername.text = path[path.Length - 1];
        boostername.ArabicFix();
    }

    public ChestReward.ItemOrLootTable GetItem()
    {
        ChestReward.ItemOrLootTable rpta = new ChestReward.ItemOrLootTable();
        rpta.itemOrPath = item.objPath;
        int tmp = 0;
        // Text that does not parse leaves quantityOrRolls as the new object holds it; the
        // configurator later drops entries whose count is not above zero.
        bool check = int.TryParse(quantity.text, out tmp);
        if (check) {
            rpta.quantityOrRolls = tmp;
        }

        return rpta;
    }

    private void OnRemoveClick(GameObject _source) 
    {
        // The row is taken out of the configurator's lists before being destroyed at once.
        content.RemoveTemplate(item, this);
        DestroyImmediate(gameObject);
    }

    private void OnValueChange(string _s)
    {
        if (OnSomethingChange != null) {
            OnSomethingChange();
        }
    }
}
