/*
 * Fields of the partial GFFTabWindow class: the button and contained-window arrays (both start
 * empty, not null), the active button and window, and a color for selected buttons.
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

public partial class GFFTabWindow
{
    public RebornButton activeButton;
    public GFFContainedWindow activeWindow;
    public RebornButton[] buttons = new RebornButton[0];
    public Color colorForSelectedButtons;
    public GFFContainedWindow[] windows = new GFFContainedWindow[0];
}
