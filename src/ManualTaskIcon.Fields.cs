/*
 * Gives ManualTaskIcon a Building, four RebornButton references and a flag. It also holds a static
 * lookup of icons keyed by string.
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

public partial class ManualTaskIcon
{
    public Building building;
    /// <summary>
    /// Static, so one dictionary is shared by every ManualTaskIcon; with no initializer it stays
    /// null until some code assigns it.
    /// </summary>
    public static Dictionary<string, ManualTaskIcon> buildingsids;
    public RebornButton button_Level;
    public RebornButton button_Training;
    public RebornButton button_Upgrade;
    public bool disableOnBuildingSelect;
    public RebornButton m_button_Sculptor;
}
