using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorStatueSelectedWindow
{
    public Text bonus;
    public GameObject compatibleBuildingNameTemplate;
    public Transform compatibleBuildingsParent;
    public Text description;
    public Text specialProperty;
    public Image specialPropertyIcon;
}
