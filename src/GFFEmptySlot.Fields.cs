/*
 * Holds a lock image and the unlock level text of an empty slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFEmptySlot
{
    public Image lockImg;
    public Text unlockAtLvlTxt;
}
