/*
 * Fields of the partial GFFProgressBar class: a slider, two icon and quantity-text pairs, a label,
 * a button and an AbstractEntity source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFProgressBar
{
    public Image icon1;
    public Image icon2;
    public Slider mySlider;
    public Text qty1;
    public Text qty2;
    public AbstractEntity source;
    public RebornButton taskSwitchButton;
    public Text textLabel;
}
