/*
 * Fields of the partial GFFSculptorStatueInfo class: a statue, its image, border, title,
 * description and time texts, an orb cost pair, a disabled material and a saturation value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorStatueInfo
{
    public float saturation;
    public Image border;
    public Material disabledMaterial;
    public GFFOrbIconPair orbCost;
    public SculptorStatue sculptorStatue;
    public Text statueDescription;
    public Image statueImage;
    public Text statueTitle;
    public Text timeCost;
}
