/*
 * Holds the overview's clan data, a row list that starts empty, a row count, and setup, master,
 * visit and current-clan flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanOverview
{
    public Clan clanData;
    public bool disableClanVisit;
    public bool isClanMaster;
    public bool isSetup;
    public int rowCount;
    public bool useCurrentClan;
}

public partial class UIClanOverview
{
    public List<GameObject> rows = new List<GameObject>();
}
