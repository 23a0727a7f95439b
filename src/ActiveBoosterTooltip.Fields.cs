/*
 * Declares ActiveBoosterTooltip's fields: for each of the health, training and XP sections, a
 * section object with an info Text and a time Text, plus an IsActive flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ActiveBoosterTooltip
{
    public Text HealthInfo;
    public Text HealthTime;
    public bool IsActive;
    public Text TrainingInfo;
    public GameObject TrainingSection;
    public Text TrainingTime;
    public Text XPInfo;
    public GameObject XPSection;
    public Text XPTime;
    public GameObject healthSection;
}
