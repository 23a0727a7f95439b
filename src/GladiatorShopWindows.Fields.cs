using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorShopWindows
{
    public RebornButton backgroundButton;

    public bool canCloseWithBg;

    public RebornButton closeBtn;

    public List<BravoShopItemButton> shopItemsBtn;
}
