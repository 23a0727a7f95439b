/*
 * Declares GameOfferWindowItemsScrollLayout's fields: an items scroll, its layout content and the
 * offer's reward info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowItemsScrollLayout
{
    public GameOfferItemsScroll infinityScroll;

    public GameOfferItemsScrollLayoutContent layoutContent;

    public ChestReward.ChestRewardInfo offerContent;
}
