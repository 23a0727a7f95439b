/*
 * Fields of an offers shop tab: its button, the WindowStates it invokes, and its on and off
 * objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GladiatorOffersWindowTap
{
    public RebornButton m_button;

    public GladiatorOffersShopWindows.WindowStates m_stateToInvoke;

    public GameObject m_tapOff;

    public GameObject m_tapOn;
}
