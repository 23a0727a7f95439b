/*
 * Holds a capture point's map visual: its capture point, map, owner, active model, button, flags
 * and paths, and a checkCooldown flag. It also keeps colours for the enemy, for my clan and for
 * neutral.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointVisual
{
    public ClanWarsCapturePointVisualModel activeModel;
    public RebornButton btn;
    public ClanWarsCapturePoint capturePoint;
    public bool checkCooldown;
    public ClanWarsMap map;
    public CapturePointOwner owner;
}

public partial class ClanWarsCapturePointVisual
{
    public Color enemyColor;
    public Color myClanColor;
    public Color neutralColor;
}

public partial class ClanWarsCapturePointVisual
{
    public Image enemyFlag;
    public Image myFlag;
    public ClanWarsCapturePointPath[] paths;
}
