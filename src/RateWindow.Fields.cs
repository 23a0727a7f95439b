using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RateWindow
{
    public Transform content;
    public float DAYS_BETWEEN_OPENS_FIRST_TIME_DEVELOPER;
    public RebornButton noBtn;
    public RebornButton rateBtn;
    public bool testing;
}
