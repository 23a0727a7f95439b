/*
 * Holds a graph id and the array of clan war capture points it contains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsGraph
{
    public ClanWarsCapturePoint[] clanWarsCapturePoints;
}

public partial class ClanWarsGraph
{
    public string graphId;
}
