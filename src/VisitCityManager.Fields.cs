using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class VisitCityManager
{
    public static VisitCityManager instance;
    public bool isVisiting;
    // Which of the visited city's buildings may be opened.
    public bool viewFighters;
    public bool viewStorehouse;
    public bool viewArmory;
}

public partial class VisitCityManager
{
    public IEnumerator coroutine;
}
