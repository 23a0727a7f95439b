using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsScene
{
    public ClanWarsMap clanWarsMap;
    public ClanWarsGraph graph;
}

partial class ClanWarsScene
{
    public ScreenResolutionChanger screenResolutionChanger;
}
