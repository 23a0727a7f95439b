/*
 * One guaranteed item entry: an icon image and a value label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GuaranteeItemsInModule
{
    public Image icon;

    public Text value;
}
