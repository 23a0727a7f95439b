/*
 * Fields of the partial GFFSculptorStatueSelectedWindow class: a statue's texts and icon, plus a
 * text template, a parent transform and an initially empty list for compatible building names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorStatueSelectedWindow
{
    public List<Text> buildingNameTexts = new List<Text>();
    public Text bonus;
    public Text compatibleBuildingNameTemplate;
    public Transform compatibleBuildingsParent;
    public Text description;
    public Text specialProperty;
    public Image specialPropertyIcon;
}
