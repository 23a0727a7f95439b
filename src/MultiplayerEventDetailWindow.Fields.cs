/*
 * Declares MultiplayerEventDetailWindow fields across several blocks: layouts, a league event, a
 * multiplayer event, a title and a garbage list that starts empty. The nested
 * MultiplayerEventsLayouts gathers anchor transforms, a string field and module components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindow
{
    public MultiplayerEventsLayouts[] layouts;
    public LeagueEvent leagueEvent;
    public MultiplayerEvent multiplayerEvent;
}
public partial class MultiplayerEventDetailWindow
{
    partial class MultiplayerEventsLayouts
    {
        public Transform[] anchors;
    }
}

public partial class MultiplayerEventDetailWindow
{
    partial class MultiplayerEventsLayouts
    {
        /// <summary>
        /// A string here, unlike the outer class's MultiplayerEvent field of the same name.
        /// </summary>
        public string multiplayerEvent;
    }
}

public partial class MultiplayerEventDetailWindow
{
    public RebornText eventTitle;
    public List<GameObject> garbage = new List<GameObject>();
}
public partial class MultiplayerEventDetailWindow
{
    partial class MultiplayerEventsLayouts
    {
        public MultiplayerEventDetailWindowModuleBase[] multiplayerLayoutModule;
    }
}
