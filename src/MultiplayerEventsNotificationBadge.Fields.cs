using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerEventsNotificationBadge
{
    public Text quantityLabel;
}

partial class MultiplayerEventsNotificationBadge
{
    public GameObject badget;
}
