using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ShopOfferRewardsModule
{
    public Text numberOfItems;

    public Image rewardImage;

    public bool tintByRarirty;
}
