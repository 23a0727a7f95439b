using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerEventDetailWindowSpecialEventModuleBar
{
    public Color combatPlayed;
    public List<GameObject> garbage = new List<GameObject>();
    public GameObject template;
}
