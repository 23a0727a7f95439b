/*
 * Holds the banner and camera used for a capture, a Base64 string field and an IEnumerator kept
 * for a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanBannerCapture
{
    public string bannerBase64;
    public IEnumerator coroutine;
}

public partial class ClanBannerCapture
{
    public UIClanBanner banner;
    public Camera cam;
}
