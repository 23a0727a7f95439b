/*
 * Holds the infirmary window's default info, empty slot, VIP advert and capacity text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFInfirmaryWindow
{
    public GameObject defaultInfo;
    public GFFEmptySlot emptyInfo;
    public RebornButton VIPAdvert;
    public Text VIPAdvertLabel;
    public GameObject VIPEnabled;
    public Text capacityText;
}
