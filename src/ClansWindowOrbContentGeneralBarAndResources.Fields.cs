/*
 * A storehouse bar: a layout element and a text for each of the blue, green, orange and pink orbs,
 * plus a storage text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClansWindowOrbContentGeneralBarAndResources
{
    public LayoutElement blueOrbs;
    public Text blueText;
    public LayoutElement greenOrbs;
    public Text greenText;
    public LayoutElement orangeOrbs;
    public Text orangeText;
    public LayoutElement pinkOrbs;
    public Text pinkText;
    public Text storage;
}
