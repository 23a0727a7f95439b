/*
 * Holds the unlock image, level badge and text, and newText object PromoteUnlockInfo shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class PromoteUnlockInfo
{
    public GameObject levelBadge;
    public Text levelText;
    public GameObject newText;
    public Image unlockImage;
}
