using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ClanLevelComponent
{
    public Text levelNumber;
}

partial class ClanLevelComponent
{
    public Slider clanExpSlider;
}
