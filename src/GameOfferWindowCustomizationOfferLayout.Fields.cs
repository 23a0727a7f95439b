/*
 * Declares GameOfferWindowCustomizationOfferLayout's fields: wild card and hard coins texts and a
 * reward info, contentToCreateReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowCustomizationOfferLayout
{
    public Text customizationWildCardText;

    public Text hardCoinsText;

    public ChestReward.ChestRewardInfo contentToCreateReward;
}
