/*
 * Reward display references: count text, reward image, description, a tint-by-rarity flag, and
 * five keys from r1Key to r5Key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ShopOfferRewardsModule
{
    public Text numberOfItems;

    public Image rewardImage;

    public bool tintByRarirty;

    public CustomLocalization description;

    public string r1Key;

    public string r2Key;

    public string r3Key;

    public string r4Key;

    public string r5Key;
}
