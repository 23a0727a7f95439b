/*
 * Holds a GameOfferItemsScroll manager and an item Thumbnail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FeaturedSpecialItemInfo
{
    public GameOfferItemsScroll manager;

    public Thumbnail itemThumbnail;
}
