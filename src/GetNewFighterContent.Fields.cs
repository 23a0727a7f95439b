/*
 * Fields of the get-gladiator offers panel: three GetNewFighterContentOffer packs (epic, premium,
 * special), one item scroll and a central statue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOffersWindowGetGladiator
{
    public GetNewFighterContentOffer epicPack;

    public GameOfferItemsScroll items;

    public GetNewFighterContentOffer premiumPack;

    public GetNewFighterContentOffer specialPack;

    public GameOfferWindowHighlightedStatueCentralStatue statue;
}
