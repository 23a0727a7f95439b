/*
 * Holds a fighter detail view: the fighter's data, the image showing a render texture, a second
 * render texture and the window it belongs to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CustomizationDetailView
{
    public FighterData m_currentFighter;
    public RenderTexture m_backup;
    public RenderTextureImage m_fighterImg;
    public CustomizationWindow m_parent;
}
