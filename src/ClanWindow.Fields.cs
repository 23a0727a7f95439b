using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWindow
{
    public enum WindowState { NONE, FINDCLANSTATE, FINDCLANSTATEASMEMBER, CREATESTATE, EDITSTATE, MYCLANSTATE, MYCLANSTATEASVISITOR, CLANWARSVISITOR, ORBSSTATE, PERKSSTATE }

    public ClanBuilding clanBuilding;
}

partial class ClanWindow
{
    public WindowState windowState;
}
