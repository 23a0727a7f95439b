using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerEventDetailWindowCurrentTeamModule
{
    public MultiplayerEvent multiplayerEvent;
    public Text rewardChangeTeam;
    public Text totalPower;
}
