/*
 * Declares BoosterSelectorWindow's fields: an entry template, a created-objects list that starts
 * empty, an addedConsumables list that is null until assigned, two buttons, a title and an
 * OfferEntryBoosterConfigurator caller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class BoosterSelectorWindow
{
    public List<GameObject> createdConsumables = new List<GameObject>();
    public RebornButton addConsumablesButton;
    public List<ConsumableItemData> addedConsumables;
    public OfferEntryBoosterConfigurator caller;
    public RebornButton close;
    public BoosterSelectorEntry template;
    public Text title;
}
