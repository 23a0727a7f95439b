/*
 * Declares ColorSizePair, nested in OrbsDefinition, which pairs an orb color with a size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OrbsDefinition
{
    public partial class ColorSizePair
    {
        public OrbManager.OrbColor color;
        public OrbManager.OrbSize size;
    }
}
