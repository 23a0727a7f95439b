/*
 * Holds three renderer arrays, for the gem, main and secondary parts of a util.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UtilsVisualConfiguration
{
    public Renderer[] gemsRenderers;
    public Renderer[] mainRenderers;
    public Renderer[] secondaryRenderers;
}
