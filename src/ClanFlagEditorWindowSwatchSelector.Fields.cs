/*
 * Holds a swatch selector's current index, its next and previous colour buttons, a total count
 * label, the swatch itself and a ClanFlagEditorWindow reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanFlagEditorWindowSwatchSelector
{
    public int index;
    public RebornButton nextColor;
    public RebornButton previousColor;
    public Text totalCount;
    public ClanFlagEditorWindow window;
}

public partial class ClanFlagEditorWindowSwatchSelector
{
    public UISwatch swatch;
}
