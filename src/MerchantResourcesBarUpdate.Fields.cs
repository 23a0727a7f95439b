/*
 * Gives MerchantResourcesBarUpdate an icon, a value text, a resource type and a flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantResourcesBarUpdate
{
    public Image icon;
    public bool packSprite;
    public ResourceTypes type;
    public Text value;
}
