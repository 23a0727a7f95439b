/*
 * Declares GameOfferWindow's public fields: the shop window and one reference to each of six
 * layouts, for customization, items scroll, statue, three offers, three-offer scroll and class
 * unlock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindow
{
    public GladiatorShopWindows shopWindow;

    public GameOfferWindowCustomizationOfferLayout customizationLayout;

    public GameOfferWindowItemsScrollLayout specialOffer;

    public GameOfferWindowStatueLayout statueLayout;

    public GameOfferWindowThreeOffersLayout threeOffersLayout;

    public GameOfferWindowThreeOffersScrollLayout threeOffersScrollLayout;

    public GameOfferWindowUnlockClassOfferLayout unlockClassLayout;
}
