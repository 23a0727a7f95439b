/*
 * Has the same colors and template, first-element and list fields as
 * FighterPromoteViewHeroPackageBar, plus current and max level objects and labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFForgeItemDetailBar
{
    public Color levelNotReach;
    public Color levelReachv2;
    public Color levelReachv1;
    public GameObject currentLevel;
    public Text currentLevelText;
    public GameObject firsElement;
    public List<GameObject> garbage;
    public GameObject maxLevel;
    public Text maxLevelText;
    public GameObject template;
}
