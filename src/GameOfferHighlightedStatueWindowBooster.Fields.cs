/*
 * Declares public fields for GameOfferHighlightedStatueWindowBooster: texts, gradients, thumbnail
 * and type image for one booster, plus sprites and text colors named for health, training and xp
 * boosters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferHighlightedStatueWindowBooster
{
    public Text boosteDuration;

    public GradientV2 boosterArrowsGradient;

    public GradientV2 boosterGradient;

    public Thumbnail boosterThumbnail;

    public Text boosterTitle;

    public Image boosterTypeImage;

    public Text boosterValue;

    /// <summary>
    /// Paired with topColorForGradientByRarity; the two arrays are declared separately.
    /// </summary>
    public Color[] bottomColorForGradientByRarity;

    public Text gemsQuantityText;

    public Color[] topColorForGradientByRarity;

    public List<GameObject> garbage = new List<GameObject>();

    public Sprite healthBooster;

    public Color healthTextColor;

    public Sprite trainingBooster;

    public Sprite xpBooster;

    public Color xpTextColor;
}
