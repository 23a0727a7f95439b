/*
 * Holds an option toggle's UI references: background and thumb images, their on and off sprites,
 * the button, the label and the enabledIconX value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class OptionToggle
{
    public Image bgImg;
    public Sprite bgOffSp;
    public Sprite bgOnSp;
    public Button btn;
    public float enabledIconX;
    public Sprite iconOffSp;
    public Sprite iconOnSp;
    public Image thumbImg;
    public RectTransform thumbTr;
    public Text toggleTxt;
}
