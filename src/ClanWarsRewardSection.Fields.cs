/*
 * Text fields that show the bronze, silver, gold, fame and XP reward values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsRewardSection
{
    public Text bronzeRewardText;
    public Text fameRewardText;
    public Text goldRewardText;
    public Text silverRewardText;
    public Text xpRewardText;
}
