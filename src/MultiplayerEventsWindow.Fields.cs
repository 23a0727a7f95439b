/*
 * Declares MultiplayerEventsWindow state: a coming-soon object with its enable flag, a default
 * info template, custom prefab entries, a request-pending flag, a syncing parent object and two
 * lists that start empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventsWindow
{
    public GameObject comingSoonEvent;
    public MultiplayerEventInfo defaultEventInfoTemplate;
    public bool waitingForRequestResponse;
}

public partial class MultiplayerEventsWindow
{
    public bool enableComingSoonEvent;
}

public partial class MultiplayerEventsWindow
{
    public MultiplayerEventsInfoPrefabs[] customMultiplayerEventInfoPrefabs;
    public List<GameObject> garbage = new List<GameObject>();
    private List<MultiplayerEventInfo> m_panels = new List<MultiplayerEventInfo>();
    public GameObject syncronizingParent;
}
