using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class ConsumableRewardInfo
{
    public GameObject boosterIcon;
    public Text boostersDurationLabel;
    public Image consumableImage;
    public Coroutine itemCoroutine;
    public Text nameTxt;
    public Text quantity;
    public GameObject thumbnail;
    public Text value;
}
