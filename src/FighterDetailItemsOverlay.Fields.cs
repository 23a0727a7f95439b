/*
 * Holds an open/close event whose handler gets the open state and slot, thumbnails shown on open,
 * a close button, a counter, default and listed item selects, fighter type, slot, type Text,
 * scroll fitter and two RectTransforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterDetailItemsOverlay
{
    public event OpenCloseHandler onOpenClose;
    public delegate void OpenCloseHandler(bool _isOpened, SlotType _slot);
    public int thumbnailsToShowOnOpen;
    public RebornButton closeBtn;
    public int cont;
    public FighterDetailItemSelect defaultItem;
    public FighterTypes fighterType;
    public Text itemTypeTxt;
    public List<FighterDetailItemSelect> itemsList;
    public ScrollFitter scrollFitter;
    public RectTransform scrollRect;
    public SlotType slot;
    public RectTransform tr;
}
