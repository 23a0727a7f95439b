/*
 * Holds createdItems, a list of ItemDeveloperInfo entries for the items developer window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ItemsDeveloperWindow
{
    public List<ItemDeveloperInfo> createdItems;
}
