/*
 * A button tied to one skill asset, with its image, level number and level text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillTooltipButton
{
    public Button btn;
    public Text levelTxt;
    public SkillScriptableObject skill;
    public Image skillImg;
    public int skillLvl;
}
