/*
 * Gives MerchantChestColumn lists of resource bars and chest buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantChestColumn
{
    /// <summary>
    /// Neither list has an initializer, so both are null until assigned.
    /// </summary>
    public List<MerchantResourcesBarUpdate> resources;
    public List<MerchantChestButton> chestButtons;
}
