/*
 * Keeps statics shared by every UIClan (the instance, banner index, availability and refresh
 * flags) and per-object banner sprites, default banners, role icons, a banner shape count and the
 * popup and overview panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClan
{
    public static int bannerIndex;
    public bool hasClan;
    public static UIClan instance;
    public static bool isAvailable;
    public static bool refreshIsRunning;
}

public partial class UIClan
{
    public Sprite[] bannerFrames;
    public Sprite[] bannerIcons;
    public Sprite[] bannerPatterns;
    public int debugBannerIndex;
    public string[] defaultBanners;
    public Sprite[] roleIcons;
}

public partial class UIClan
{
    public int bannerShapeCount;
    public UIClanPopup clanPopup;
    public UIClanOverview myClanPanel;
}
