using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsGraph
{
    public ClanWarsCapturePoint[] clanWarsCapturePoints;
}

partial class ClanWarsGraph
{
    public string graphId;
}
