/*
 * Holds the flag editor's banner data, its cancel and save buttons, the creation content, an entry
 * Base64 string and an isSetup flag. It also keeps eight swatch selectors covering the shape, the
 * pattern model and colours, and the logo model and colours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanFlagEditorWindow
{
    public ClanBanner bannerData;
    public RebornButton cancelButton;
    public ClanWindowCreateContent createContent;
    public string entryBase64;
    public bool isSetup;
    public RebornButton saveChangesButton;
}

public partial class ClanFlagEditorWindow
{
    /// <summary>
    /// There are eight selectors, one for each banner property named below.
    /// </summary>
    public ClanFlagEditorWindowSwatchSelector logoMainColor;
    public ClanFlagEditorWindowSwatchSelector logoModel;
    public ClanFlagEditorWindowSwatchSelector logoSecondayColor;
    public ClanFlagEditorWindowSwatchSelector patternMainColor;
    public ClanFlagEditorWindowSwatchSelector patternModel;
    public ClanFlagEditorWindowSwatchSelector patternSecondayColor;
    public ClanFlagEditorWindowSwatchSelector patternTrimColor;
    public ClanFlagEditorWindowSwatchSelector shape;
}
