using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanWarsDebugPanel
{
    public Text index;
    public Text pointsToAdd;
}
