/*
 * Holds the resource tooltip's title, capacity and per-hour texts with their detail texts and the
 * strings maxCapacityKey and resourcesPerHourKey, a bonus color both as Color32 and as a hex
 * string, and the setted flag.
 */
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class ResourceTooltip
{
    public Color32 bonusCol;
    public string bonusColHex;
    public UnityEngine.UI.Text maxCapacityDetailTxt;
    public string maxCapacityKey;
    public UnityEngine.UI.Text maxCapacityTxt;
    public Text resourceTitleTxt;
    public UnityEngine.UI.Text resourcesPerHourDetailTxt;
    public string resourcesPerHourKey;
    public UnityEngine.UI.Text resourcesPerHourTxt;
    public bool setted;
}
