/*
 * Holds the rate window's buttons, content root and testing flag, plus static timing, store link
 * and show-count settings.
 */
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

partial class RateWindow
{
    /// <summary>
    /// Static and private, so these values are shared by every RateWindow and set only inside the
    /// class.
    /// </summary>
    private static float DAYS_BETWEEN_OPENS_FIRST_TIME;
    private static float DAYS_BETWEEN_OPENS;
    private static float DAYS_BETWEEN_OPENS_DEVELOPER;
    private static string STORE_URL;
    private static int MAX_TIMES_TO_SHOW;
}
