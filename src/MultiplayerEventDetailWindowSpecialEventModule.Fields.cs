/*
 * Declares the event, its data, texts for wins, losses, progress, score and timer, a bar, a state
 * label and a nullable server time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowSpecialEventModule
{
    public Text lossesValue;
    public MultiplayerEvent multiplayerEvent;
    public MultiplayerEventData multiplayerEventData;
    public Text progressValue;
    public Text scoreValue;
    public Text timerValue;
    public Text winsValue;
}

public partial class MultiplayerEventDetailWindowSpecialEventModule
{
    public MultiplayerEventDetailWindowSpecialEventModuleBar bar;
    public RebornText eventState;
    public DateTime? serverTime;
}
