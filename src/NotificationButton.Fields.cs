/*
 * Holds the badge text label and the button of a notification button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class NotificationButton
{
    public Text badgeTxt;
    public RebornButton button;
}
