/*
 * Declares the badge's quantity label Text and the badge GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventsNotificationBadge
{
    public Text quantityLabel;
}

public partial class MultiplayerEventsNotificationBadge
{
    public GameObject badget;
}
