/*
 * Declares public fields for GameOfferWindowContentRandomized: a gems object and its value text, a
 * scroll parent transform, statue sprites, a garbage list that starts empty, and eight
 * ShopOfferRewardsModule references, each named for a reward kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowContentRandomized
{
    public GameObject contentGems;

    public Text contentGemsValue;

    public Transform contentScrollParent;

    public ShopOfferRewardsModule boosterReward;

    public ShopOfferRewardsModule consumableReward;

    public Sprite[] contentStatuesSprites;

    public ShopOfferRewardsModule customizationWildCardReward;

    public ShopOfferRewardsModule equipableReward;

    public ShopOfferRewardsModule forgeStoneReward;

    public ShopOfferRewardsModule forgeWildCardReward;

    public List<GameObject> garbage = new List<GameObject>();

    public ShopOfferRewardsModule resourceReward;

    public ShopOfferRewardsModule statueReward;
}
