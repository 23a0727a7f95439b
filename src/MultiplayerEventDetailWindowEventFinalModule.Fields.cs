/*
 * Declares MultiplayerEventDetailWindowEventFinalModule references: arena image and text, a season
 * timer text, the event, scenario and timer objects, and three anchor transforms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowEventFinalModule
{
    public Image currentArenaImg;
    public Text currentArenaTxt;
    public Text currentSeasonTimer;
    public MultiplayerEvent multiplayerEvent;
    public GameObject scenario;
    public GameObject timer;
}

public partial class MultiplayerEventDetailWindowEventFinalModule
{
    public Transform leftAnchor;
    public Transform middleAnchor;
    public Transform rigthAnchor;
}
