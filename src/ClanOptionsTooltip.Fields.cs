/*
 * Holds a float offset and the user's clan for the options tooltip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanOptionsTooltip
{
    public float offset;
    public Clan userClan;
}
