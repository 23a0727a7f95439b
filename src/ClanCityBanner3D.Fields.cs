using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanCityBanner3D
{
    public bool lastState;
}

partial class ClanCityBanner3D
{
    public GameObject[] clanBannersModels;
}
