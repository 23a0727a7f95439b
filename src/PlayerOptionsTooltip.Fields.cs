/*
 * Holds the tooltip's userId and Clan, its offset, and its view clan and visit city buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerOptionsTooltip
{
    public float offset;
    public Clan userClan;
    public string userId;
    public RebornButton viewClan;
    public RebornButton visitCity;
}
