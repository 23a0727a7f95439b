/*
 * Holds the forge item list window: its slots and template, counts, back and close-all buttons,
 * its GFFForgeWindow and a scroll rect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeItemBaseWindow
{
    public List<GFFForgeItemBase> slots;
    public int itemsToShowThumbnailInOpen;
    public int avaibleWeapons;
    public RebornButton backButton;
    public RebornButton closeAllButton;
    public GFFForgeWindow forgeWindow;
    public int index;
    public RectTransform scrollRect;
    public GFFForgeItemBase template;
}
