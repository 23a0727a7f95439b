/*
 * Links a CaravanUpgradeButton to its RebornButton and to a MissionPath.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CaravanUpgradeButton
{
    public RebornButton button;
    public MissionPath missionPath;
}
