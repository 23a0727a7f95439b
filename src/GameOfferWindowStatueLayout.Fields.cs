/*
 * Declares GameOfferWindowStatueLayout's fields: a saving percentage text, a randomized content
 * view, and highlighted booster, items and statue views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowStatueLayout
{
    public Text savingPercentageText;

    public GameOfferWindowContentRandomized content;

    public GameOfferHighlightedStatueWindowBooster highlightedBooster;

    public GameOfferHighlightedStatueWindowItems highlighteditems;

    public GameOfferWindowHighlightedStatueCentralStatue highlightedStatue;
}
