/*
 * Holds an entry template and a garbage list of GameObjects that starts empty rather than null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanFlagEditorSelectWindowPatterLogoSelector
{
    public List<GameObject> garbage = new List<GameObject>();
    public ClanFlagEditorWindowPatterLogo template;
}
