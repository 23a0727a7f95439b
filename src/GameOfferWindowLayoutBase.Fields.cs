/*
 * Declares the public fields of GameOfferWindowLayoutBase: close and buy buttons, timer and title
 * UI, the current offer with two reward info fields, the offerIdToAnalitycs string, a from-store
 * flag, and a reward registry and generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowLayoutBase
{
    public RebornButton closeButton;

    public ChestReward.ChestRewardInfo contentToCreateReward;

    public GameOffer currentOffer;

    public ChestReward.ChestRewardInfo offerContent;

    public string offerIdToAnalitycs;

    public bool openFromStore;

    public RewardsRegistry reward;

    public GameObject timer;

    public Text timerText;

    public Text titleText;

    public GladiatorHeroesShopItemButton buyButton;

    public List<ChestReward.ItemOrLootTable> itemsShown = new List<ChestReward.ItemOrLootTable>();

    public ChestRewardGenerator rewardGenerator;
}
