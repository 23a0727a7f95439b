using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerEventDetailWindow
{
    public MultiplayerEventsLayouts[] layouts;
    public LeagueEvent leagueEvent;
    public MultiplayerEvent multiplayerEvent;
}
partial class MultiplayerEventDetailWindow
{
    partial class MultiplayerEventsLayouts
    {
        public Transform[] anchors;
    }
}

partial class MultiplayerEventDetailWindow
{
    partial class MultiplayerEventsLayouts
    {
        public string multiplayerEvent;
    }
}

partial class MultiplayerEventDetailWindow
{
    public RebornText eventTitle;
    public List<GameObject> garbage = new List<GameObject>();
}
partial class MultiplayerEventDetailWindow
{
    partial class MultiplayerEventsLayouts
    {
        public MultiplayerEventDetailWindowModuleBase[] multiplayerLayoutModule;
    }
}
