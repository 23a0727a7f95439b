/*
 * Title and description text fields of SkillTooltip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SkillTooltip
{
    public Text descr;
    public Text title;
}
