/*
 * Holds an ExperienceModuleGeneric and two Text fields for experience and level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ExperienceTooltip
{
    public ExperienceModuleGeneric expModule;
    public Text experienceTxt;
    public Text levelTxt;
}
