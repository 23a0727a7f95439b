using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class VisitCityManager
{
    public static VisitCityManager instance;
    public bool isVisiting;
    // Which of the visited city's buildings may be opened.
    public bool viewFighters;
    public bool viewStorehouse;
    public bool viewArmory;
}

partial class VisitCityManager
{
    public IEnumerator coroutine;
}
