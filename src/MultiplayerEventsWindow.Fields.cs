using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerEventsWindow
{
    public GameObject comingSoonEvent;
    public MultiplayerEventInfo defaultEventInfoTemplate;
    public bool hidden;
    public bool waitingForRequestResponse;
}

partial class MultiplayerEventsWindow
{
    public bool enableComingSoonEvent;
}

partial class MultiplayerEventsWindow
{
    public MultiplayerEventsInfoPrefabs[] customMultiplayerEventInfoPrefabs;
    public List<GameObject> garbage = new List<GameObject>();
    private List<MultiplayerEventInfo> m_panels = new List<MultiplayerEventInfo>();
    public GameObject syncronizingParent;
}
