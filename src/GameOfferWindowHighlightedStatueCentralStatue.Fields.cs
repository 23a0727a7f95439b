/*
 * Declares public fields for GameOfferWindowHighlightedStatueCentralStatue: top and bottom
 * gradient color arrays, gradients, a statue image with its sprites, and quantity, title and
 * description texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowHighlightedStatueCentralStatue
{
    public Color[] bottomColorForGradientByRarity;

    public Image highlightedStatueImage;

    public Text highlightedStatueQuantity;

    public Text highlightedStatueText;

    public Text quantityText;

    public Color[] topColorForGradientByRarity;

    public GradientV2[] coloredStatueGradient;

    public Text highlightedStatueDesc;

    public Sprite[] statuesSprites;
}
