using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIClanBanner
{
    public ClanBanner bannerData;
    public UIBannerImage flagImage;
    public UIBannerImage iconImage;
    public int swatchCount;
}

partial class UIClanBanner
{
    public ClanLevelComponent level;
}
