/*
 * Visuals for an on/off toggle: background and icon sprites for each state, the thumb image and
 * its transform, an x value named enabledIconX, and a label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OffersConfiguratorGamesparksToggle
{
    public Image bgImg;

    public Sprite bgOffSp;

    public Sprite bgOnSp;

    public RebornButton btn;

    public float enabledIconX;

    public Sprite iconOffSp;

    public Sprite iconOnSp;

    public Image thumbImg;

    public RectTransform thumbTr;

    public Text toggleTxt;
}
