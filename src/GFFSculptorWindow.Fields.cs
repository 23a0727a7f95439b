/*
 * Fields of the partial GFFSculptorWindow class: row and orb-pair templates, the lists of
 * instanced rows and orb pairs (both start empty, not null), two colors, an orbs definition and a
 * sculptor building.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorWindow
{
    public List<GFFOrbIconPair> orbIconPairs = new List<GFFOrbIconPair>();
    public List<GFFSculptorRow> instancedRows = new List<GFFSculptorRow>();
    public Color m_colorMaxNotReached;
    public Color m_colorMaxReached;
    public GFFOrbIconPair orbPairTemplate;
    public OrbsDefinition orbsDefinition;
    public GFFSculptorRow rowTemplate;
    public Sculptor sculptorBuilding;
}
