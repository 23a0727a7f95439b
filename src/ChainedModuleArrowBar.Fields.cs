/*
 * Gives ChainedModuleArrowBar one public Image reference named blueImg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChainedModuleArrowBar
{
    public Image blueImg;
}
