/*
 * One round marker: its index, number text, check image and indicator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SpinRoundComponent
{
    public int roundIndex;

    public Text roundNumber;

    public Image checkImage;

    public Image indicator;
}
