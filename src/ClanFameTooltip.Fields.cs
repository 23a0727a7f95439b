/*
 * Holds three text labels for base fame, clan war fame and total fame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanFameTooltip
{
    public Text BaseFame;
    public Text clanWarFame;
    public Text totalFame;
}
