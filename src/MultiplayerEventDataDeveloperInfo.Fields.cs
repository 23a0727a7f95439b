/*
 * Declares MultiplayerEventDataDeveloperInfo references: three Button controls, an upload id and
 * three fighter id Text labels, and a MultiplayerEvent with its MultiplayerEventData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDataDeveloperInfo
{
    public Button createMultiplayerEventDataButton;
    public Button deleteDefensiveConfig;
    public Text fighter1Id;
    public Text fighter2Id;
    public Text fighter3Id;
    public MultiplayerEvent multiplayerEvent;
    public MultiplayerEventData multiplayerEventData;
    public Button outdateEventButton;
    public Text uploadId;
}
