/*
 * Banner blit test setup in two partial parts: a shader, a swatch texture and blit data, plus two
 * RawImages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TestBannerBlit
{
    public Shader shader;
    public Texture2D swatch;
    public ClanBannerBlitter.BlitData[] testData;
}

public partial class TestBannerBlit
{
    public RawImage linkedImage;
    public RawImage target;
}
