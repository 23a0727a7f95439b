/*
 * Fields of the shop window: close and background buttons, the item buttons, starter pack and
 * special offer columns, a restore button, subscription windows and a shop camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorShopWindows
{
    public RebornButton backgroundButton;

    /// <summary>
    /// Pairs with backgroundButton above.
    /// </summary>
    public bool canCloseWithBg;

    public RebornButton closeBtn;

    /// <summary>
    /// Starts as an empty list rather than null, so it can be iterated before any button is added.
    /// </summary>
    public List<BravoShopItemButton> shopItemsBtn = new List<BravoShopItemButton>();

    public Image backgroundBlack;

    public GameOfferWindow offerWindow;

    public BravoShopRestoreButton restoreButton;

    public Camera shopCamera;

    public GameObject shopGrp;

    public GameOfferInsideShopColumn specialOfferColumn;

    public GameOfferInsideShopColumn starterPackColumn;

    public YesNoWindow subscriptionConfirmationWindow;

    public SubscriptionInfoWindow subscriptionInfoWindow;

    public RenderTextureBackground background;

    public Texture reclycling;
}
