/*
 * Fields of the partial GFFShopManager class: a new-offers asset and a chest reward generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFShopManager
{
    public NewOffersScriptableObject newOffersSO;

    public ChestRewardGenerator rewardGenerator;
}
