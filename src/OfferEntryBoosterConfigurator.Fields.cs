/*
 * State of a booster or consumable list editor: the chosen consumable data, rows created from the
 * template, mode and highlight flags, validity colours, an error object, and a selector window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferEntryBoosterConfigurator
{
    public RebornButton addConsumables;

    public List<ConsumableItemData> addedConsumables = new List<ConsumableItemData>();

    public Image bg;

    public RebornButton clearAll;

    public bool dontActiveButtons;

    public GameObject error;

    public bool isBooster;

    public bool isHighlighted;

    public Color invalidColor;

    public Color regularColor;

    public OfferEntryBooster template;

    public Color validColor;

    /// <summary>
    /// Row objects, kept separately from the addedConsumables data list above.
    /// </summary>
    public List<OfferEntryBooster> createdConsumbales = new List<OfferEntryBooster>();

    public BoosterSelectorWindow window;
}
