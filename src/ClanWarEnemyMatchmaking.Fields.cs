/*
 * Holds a matchmakingRunning flag and the clan war multiplayer event it works with.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarEnemyMatchmaking
{
    public bool matchmakingRunning;
    public ClanWarMultiplayerEvent multiplayerEvent;
}
