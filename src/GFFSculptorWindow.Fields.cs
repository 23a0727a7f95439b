using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSculptorWindow
{
    public Color m_colorMaxNotReached;
    public Color m_colorMaxReached;
    public GFFOrbIconPair orbPairTemplate;
    public OrbsDefinition orbsDefinition;
    public GFFSculptorRow rowTemplate;
    public Sculptor sculptorBuilding;
}
