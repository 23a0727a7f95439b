using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class VisitCityManager
{
    public static VisitCityManager instance;
    public bool isVisiting;
}

partial class VisitCityManager
{
    public IEnumerator coroutine;
}
