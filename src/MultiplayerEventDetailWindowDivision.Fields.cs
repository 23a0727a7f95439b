using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerEventDetailWindowDivision
{
    public Text fame;
}

partial class MultiplayerEventDetailWindowDivision
{
    public DivisionLogo logo;
}
