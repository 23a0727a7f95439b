/*
 * Declares a fighter info widget's name and power texts, their GameObjects, a total-power text and
 * a CityFighter list that starts empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowFighterInfo
{
    public Text fighterName;
    public List<CityFighter> gladiators = new List<CityFighter>();
    public GameObject nameObject;
    public GameObject powerObject;
    public Text powerTxt;
    public Text totalPower;
}
