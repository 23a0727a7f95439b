/*
 * Fields for a chest helper: a default chest, a config string and a render-texture image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class RewardsWindowLoadAndRenderChestHelper
{
    public ChestController defaultChest;
    public string RENDER_TO_TEXTURE_CONFIG;
    public RenderTextureImage renderTextureImageForChest;
}
