/*
 * Declares RewardButton's public members: an OpenStore delegate type, a button, the current offer,
 * timer text, a list of GameObjects tied to tutorials, and one of two offer types.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class RewardButton
{
    public delegate void OpenStore();

    public RebornButton button;

    public GameOffer currentOffer;

    public List<GameObject> gameObjetsToDeactivateDurinTutorials = new List<GameObject>();

    public Text timer;

    public enum OfferType
    {
        SPECIAL_OFFER,
        STARTER_PACK
    }

    public OfferType typeOfOffer;
}
