/*
 * Fields of the partial GFFOrbIconPair class: an icon, a label, an orb cost, a color and a flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFOrbIconPair
{
    public bool checkEnoughOrbs;
    public Image icon;
    public Text label;
    public OrbCollection orbCost;
    public Color originalColor;
}
