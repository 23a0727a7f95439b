/*
 * Fields of the partial GFFSlotArmory class: its armory window, a locked object, a price text and
 * a sell button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSlotArmory
{
    public GFFArmoryWindow armoryWindow;
    public GameObject locked;
    public Text price;
    public RebornButton sell;
}
