using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWindow
{
    public bool clanBuilding;
}

partial class ClanWindow
{
    public WindowState windowState;
}
