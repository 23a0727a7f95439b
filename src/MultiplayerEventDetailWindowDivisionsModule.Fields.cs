/*
 * Declares division entries, their background images and the userActualDivision Color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerEventDetailWindowDivisionsModule
{
    public MultiplayerEventDetailWindowDivision[] divisions;
    public Image[] divisionsBackground;
    public Color userActualDivision;
}
