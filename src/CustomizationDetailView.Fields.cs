using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CustomizationDetailView
{
    public RenderTexture m_backup;
    public Thumbnail m_fighterImg;
    public CustomizationWindow m_parent;
}
