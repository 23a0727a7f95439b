/*
 * Declares GameOfferThreeOfferColumn's public fields: reward info, two offer id strings, a rewards
 * registry and a reward generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferThreeOfferColumn
{
    public ChestReward.ChestRewardInfo offer;

    public string offerConsumeId;

    public string offerId;

    public RewardsRegistry reward;

    public ChestRewardGenerator rewardGenerator;
}
