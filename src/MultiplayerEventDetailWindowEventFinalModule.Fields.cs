using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerEventDetailWindowEventFinalModule
{
    public Image currentArenaImg;
    public Text currentArenaTxt;
    public Text currentSeasonTimer;
    public MultiplayerEvent multiplayerEvent;
    public GameObject scenario;
    public GameObject timer;
}

partial class MultiplayerEventDetailWindowEventFinalModule
{
    public Transform leftAnchor;
    public Transform middleAnchor;
    public Transform rigthAnchor;
}
