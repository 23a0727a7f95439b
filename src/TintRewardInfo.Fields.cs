/*
 * Name and value texts plus a private customization item reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class TintRewardInfo
{
    private UICustomizationItem m_item;
    public Text nameTxt;
    public Text value;
}
