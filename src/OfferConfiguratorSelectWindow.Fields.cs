/*
 * Selection window fields: a dropdown, select and close buttons, the row template, the rows of
 * that template type created so far, and the selected row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferConfiguratorSelectWindow
{
    public RebornButton closeButton;

    public Dropdown dropdown;

    public RebornButton selectButton;

    public OffersConfiguratorSelectTemplate template;

    /// <summary>
    /// Starts empty rather than null, so the list can be used before any rows exist.
    /// </summary>
    public List<OffersConfiguratorSelectTemplate> createdRows = new List<OffersConfiguratorSelectTemplate>();

    public OffersConfiguratorSelectTemplate selectedRow;
}
