/*
 * Declares a combatPlayed Color, a template object and a garbage list that starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowSpecialEventModuleBar
{
    public Color combatPlayed;
    public List<GameObject> garbage = new List<GameObject>();
    public GameObject template;
}
