/*
 * Two buttons of the spectator HUD: go back and view gladiators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpectatorHud
{
    public RebornButton goBackButton;
    public RebornButton viewGladiatorsButton;
}
