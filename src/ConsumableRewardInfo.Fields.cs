/*
 * Holds the texts and images that show one consumable reward: its name, quantity, value, picture
 * and booster duration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ConsumableRewardInfo
{
    public GameObject boosterIcon;
    public Text boostersDurationLabel;
    public Image consumableImage;
    public Text nameTxt;
    public Text quantity;
    public Text value;
}
