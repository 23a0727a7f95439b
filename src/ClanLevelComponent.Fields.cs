/*
 * Holds a clan level display's level number text and its experience slider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanLevelComponent
{
    public Text levelNumber;
}

public partial class ClanLevelComponent
{
    public Slider clanExpSlider;
}
