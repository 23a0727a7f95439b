/*
 * Holds an array of clan banner model objects and a lastState flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanCityBanner3D
{
    public bool lastState;
}

public partial class ClanCityBanner3D
{
    public GameObject[] clanBannersModels;
}
