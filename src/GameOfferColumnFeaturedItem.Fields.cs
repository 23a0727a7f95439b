/*
 * Declares public fields for one part of the partial class GameOfferWindowContentFeatured: text,
 * image and thumbnail references for one item, plus the sprites and colors kept alongside them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowContentFeatured
{
    public Text boosterDuration;

    public Image consumableTypeImage;

    public Text itemQuantityText;

    public Thumbnail itemThumbnail;

    public Image itemTypeImage;

    public Text itemValueText;

    /// <summary>
    /// An array of star images; starColorOn and starColorOff are the two star colors declared here.
    /// </summary>
    public Image[] rarityStars;

    public GameObject TimeSection;

    public Sprite boosterSprite;

    public Sprite consumableSprite;

    public Sprite healingSprite;

    public Color healthColor;

    public Color starColorOff;

    public Color starColorOn;

    public Sprite trainingSprite;

    public Color xpColor;

    public Sprite xpSprite;
}
