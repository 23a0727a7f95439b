/*
 * Editor for a list of OfferEntry rows, with add and clear-all buttons, an error object, and
 * colours for valid, invalid and regular states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferEntryConfigurator
{
    public RebornButton addButton;

    public Image bg;

    public RebornButton clearAllButton;

    public GameObject error;

    public List<OfferEntry> items = new List<OfferEntry>();

    public Color invalidColor;

    public Color regularColor;

    public OfferEntry template;

    public Color validColor;
}
