/*
 * Holds the one Image used as a spin piece's glow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinPieceGlow
{
    public Image GlowImage;
}
