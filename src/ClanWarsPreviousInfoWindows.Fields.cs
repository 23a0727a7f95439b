/*
 * State of the previous-war window: the last war's data and info section, a ranking button, a
 * tutorial component, and the flags closingAll and openedFromClanWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsPreviousInfoWindows
{
    public bool closingAll;
    public ClanWarsData lastWarData;
    public RebornButton lastWarRanking;
    public bool openedFromClanWindow;
}

public partial class ClanWarsPreviousInfoWindows
{
    public ClanWarsLastWarInfoSection lastWarInfo;
    public ClanWarsTutorialComponent tutorialComponent;
}
