/*
 * One editable offer line: image, quantity input, value dropdown and remove button. type records
 * whether the line holds an item or a statue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferEntry
{
    public Image image;

    public InputField quantity;

    public RebornButton removeButton;

    public Dropdown value;

    public enum EntryType
    {
        item,
        statue
    }

    public EntryType type;
}
