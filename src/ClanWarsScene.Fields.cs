/*
 * The clan wars scene's map, graph and screen resolution changer references, split over two
 * partial declarations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsScene
{
    public ClanWarsMap clanWarsMap;
    public ClanWarsGraph graph;
}

public partial class ClanWarsScene
{
    public ScreenResolutionChanger screenResolutionChanger;
}
