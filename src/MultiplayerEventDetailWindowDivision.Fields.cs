/*
 * Declares a division entry's fame Text and DivisionLogo references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowDivision
{
    public Text fame;
}

public partial class MultiplayerEventDetailWindowDivision
{
    public DivisionLogo logo;
}
