/*
 * Four text fields that show the bronze, silver, gold and perk reward values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsMaxRewardsSection
{
    public Text bronzeRewardText;
    public Text goldRewardText;
    public Text perkRewardText;
    public Text silverRewardText;
}
