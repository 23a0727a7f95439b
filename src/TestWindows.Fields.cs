using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TestWindows
{
    public List<Transform> chestPlaceHolder;

    public List<Transform> singlePlayerPlaceHolders;

    public GameObject chest;

    public GameObject singlePlayerEvent;
}
