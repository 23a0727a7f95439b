/*
 * Declares GameOfferWindowThreeOffersScrollLayout's fields: buyButton2 and buyButton3, an items
 * scroll manager, a main scroll plus three scrolls, three GameOfferItemsScrollLayoutContent offers
 * and a scroll parent object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowThreeOffersScrollLayout
{
    public GladiatorHeroesShopItemButton buyButton2;

    public GladiatorHeroesShopItemButton buyButton3;

    public GameOfferItemsScroll itemsScrollManager;

    public UIScrollRect mainScroll;

    public GameOfferItemsScrollLayoutContent offer1;

    public GameOfferItemsScrollLayoutContent offer2;

    public GameOfferItemsScrollLayoutContent offer3;

    public UIScrollRect scroll1;

    public UIScrollRect scroll2;

    public UIScrollRect scroll3;

    public GameObject scrollParent;
}
