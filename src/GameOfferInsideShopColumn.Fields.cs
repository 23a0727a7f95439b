/*
 * Declares GameOfferInsideShopColumn's public fields: a button, an offer, timer and description
 * texts, and which of two offer kinds it holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferInsideShopColumn
{
    public RebornButton button;

    public GameOffer offer;

    public Text timer;

    public Text desc;

    public enum ETypeOfOffer
    {
        SpecialOffer,
        StarterPack
    }

    public ETypeOfOffer typeOfOffer;
}
