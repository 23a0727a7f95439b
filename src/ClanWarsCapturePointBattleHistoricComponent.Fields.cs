/*
 * Holds an attack entry template, the transform that entries are placed under, the list of entry
 * components and an error object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsCapturePointBattleHistoricComponent
{
    public ClanWarsCapturePointAttackEntryComponent attackEntryTemplate;
    /// <summary>
    /// This list starts empty rather than null, so it can be iterated before any entry exists.
    /// </summary>
    public List<ClanWarsCapturePointAttackEntryComponent> attackEntryTemplateList = new List<ClanWarsCapturePointAttackEntryComponent>();
    public Transform entriesFather;
}

public partial class ClanWarsCapturePointBattleHistoricComponent
{
    public GameObject error;
}
