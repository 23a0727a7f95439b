using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class FighterPromoteViewHeroPackageBar
{
    public Text currentLevelText;
    public GameObject firsElement;
    public List<GameObject> garbage;
    public GameObject template;
}
