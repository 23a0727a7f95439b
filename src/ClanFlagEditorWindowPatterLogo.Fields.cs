/*
 * Holds one pattern or logo entry: its button, image, texture and index, and the selector that
 * manages it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanFlagEditorWindowPatterLogo
{
    public RebornButton button;
    public Image image;
    public int index;
    public ClanFlagEditorSelectWindowPatterLogoSelector manager;
    public Texture2D texture;
}
