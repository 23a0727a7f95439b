/*
 * Gives MapBossInfo a boss anchor Transform, a dialog key string, a CityFighter and a BossDialog
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MapBossInfo
{
    public Transform bossAnchor;
    public string bossDialogKey;
    public CityFighter cityfighter;
    public BossDialog currentDialog;
}
