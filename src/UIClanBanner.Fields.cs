/*
 * Holds a clan banner's data, flag and icon images, a swatch count and a clan level component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanBanner
{
    public ClanBanner bannerData;
    public UIBannerImage flagImage;
    public UIBannerImage iconImage;
    public int swatchCount;
}

public partial class UIClanBanner
{
    public ClanLevelComponent level;
}
