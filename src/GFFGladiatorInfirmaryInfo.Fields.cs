/*
 * Holds a gladiator's infirmary row: life and healing sliders, percent, gold and time labels,
 * group objects and a heal time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFGladiatorInfirmaryInfo
{
    public GameObject GoldImg;
    public RebornButton btnInfo;
    public GameObject clockImg;
    public Material disabledMatForThumbnails;
    public Text goldToHealTxt;
    public Slider healingBar;
    public GameObject healingGrp;
    public Slider lifeBar;
    public Text lifePercentTxt;
    public GameObject needHealingGrp;
    /// <summary>
    /// A float time; its unit is not given here.
    /// </summary>
    public float timeToHealInSeconds;
    public Text timeToHealTxt;
}
