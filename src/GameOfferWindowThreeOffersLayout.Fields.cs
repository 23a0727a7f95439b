/*
 * Declares GameOfferWindowThreeOffersLayout's fields: close button, current offer, event
 * background, a from-store flag, timer and title UI, and three column slots, offer1 to offer3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowThreeOffersLayout
{
    public RebornButton closeButton;

    public GameOffer currentOffer;

    public Image eventBackground;

    public bool openFromStore;

    public GameObject timer;

    public Text timerText;

    public Text titleText;

    public GameOfferThreeOfferColumn offer1;

    public GameOfferThreeOfferColumn offer2;

    public GameOfferThreeOfferColumn offer3;
}
