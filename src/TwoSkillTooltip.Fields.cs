/*
 * Holds two skill icons and their two description texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TwoSkillTooltip
{
    public Text descr1;
    public Text descr2;
    public Image skill1;
    public Image skill2;
}
