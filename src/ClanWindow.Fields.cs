/*
 * Holds the clan window's current WindowState and a clan building reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWindow
{
    /// <summary>
    /// NONE is the first member, so an unassigned windowState reads as NONE.
    /// </summary>
    public enum WindowState { NONE, FINDCLANSTATE, FINDCLANSTATEASMEMBER, CREATESTATE, EDITSTATE, MYCLANSTATE, MYCLANSTATEASVISITOR, CLANWARSVISITOR, ORBSSTATE, PERKSSTATE }

    public ClanBuilding clanBuilding;
}

public partial class ClanWindow
{
    public WindowState windowState;
}
