/*
 * Gives MerchantWindow its chest columns, a hard-coin button and a scroll content RectTransform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantWindow
{
    public List<MerchantChestColumn> chestColumns;
    public RebornButton buyHardCoins;
    public RectTransform scroolContent;
}
