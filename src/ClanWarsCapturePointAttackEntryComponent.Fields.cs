/*
 * Holds one attack history row: index, attacker name, attack amount and score texts, plus a
 * background image and a clan flag. It also keeps five colours for the enemy, own team and par
 * cases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointAttackEntryComponent
{
    public Text attackAmount;
    public Text attackerName;
    public Image backgrounfImage;
    public Text indexText;
    public Text score;
}

public partial class ClanWarsCapturePointAttackEntryComponent
{
    public Color enemyColor;
    public Color myTeamColor;
    public Color noParColor;
    public Color parColor;
    public Color playerParColor;
}

public partial class ClanWarsCapturePointAttackEntryComponent
{
    public UIClanBanner flag;
}
