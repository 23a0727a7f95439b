/*
 * Item tooltip fields: a bonus label and a special key string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ItemTooltip
{
    public Text bonusLbl;
    public string keySpecial;
}
