using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CombatmWindowFrame
{
    public GameObject guaranteeRewardPlaceHolder;

    public string guaranteeTitleKey;
}
