using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RandomMissionButton
{
    public Text power;
    public RandomMapMission randomMapMission;
    public Text timeLeftLabel;
}
