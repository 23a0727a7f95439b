/*
 * UI references for one skill entry: level badge, select button, name, description, level text and
 * image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillInfo
{
    public GameObject levelBadge;
    public RebornButton selectButton;
    public Text skillDesc;
    public Image skillImage;
    public Text skillName;
    public Text skilllevelText;
}
