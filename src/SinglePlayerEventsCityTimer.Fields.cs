/*
 * Fields of SinglePlayerEventsCityTimer: two flags, a city button component, two button objects
 * and a placeholder transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventsCityTimer
{
    public bool alreadyConfigured;

    public bool liveEventTimeAlreadyInstantiated;

    public SinglePlayerEventsCityButton spEventCityButton;

    public GameObject cityButton;

    public GameObject MultiplayerButton;

    public Transform placeHolder;
}
