/*
 * Declares GameOfferWindowUnlockClassOfferLayout's fields: class name and description texts, four
 * pairs of an Image and a GameObject, a saving percentage text, offerIdToAnalitycs, and randomized
 * content with highlighted booster and items views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowUnlockClassOfferLayout
{
    public Text classDesc;

    public Text className;

    public Image dualMale;

    public GameObject dualMaleImage;

    public Image dumb;

    public GameObject dumbImage;

    public Image hulka;

    public GameObject hulkaImage;

    public string offerIdToAnalitycs;

    public Text savingPercentageText;

    public Image ssFemale;

    public GameObject ssFemaleImage;

    public GameOfferWindowContentRandomized content;

    public GameOfferHighlightedStatueWindowBooster highlightedBooster;

    public GameOfferHighlightedStatueWindowItems highlighteditems;
}
