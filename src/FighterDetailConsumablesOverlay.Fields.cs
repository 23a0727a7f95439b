/*
 * Holds a counter, thumbnails shown on open, a close button, default and listed consumable
 * selects, a type Text, two RectTransforms and a static open/close event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailConsumablesOverlay
{
    public int cont;
    public int thumbnailsToShowOnOpen;
    public static event Action onOpenClose;
    public RebornButton closeBtn;
    public FighterDetailConsumableSelect defaultItem;
    public Text itemTypeTxt;
    public List<FighterDetailConsumableSelect> itemsList;
    public RectTransform scrollRect;
    public RectTransform tr;
}
