/*
 * Holds a window's close button, the template for its entries and the list of entries made from
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ConsumableDeveloperWindow
{
    /// <summary>
    /// Starts as an empty list rather than null, so it can be added to or cleared right away.
    /// </summary>
    public List<GameObject> createdConsumables = new List<GameObject>();
    public RebornButton close;
    public ConsumableDeveloperInfo template;
}
