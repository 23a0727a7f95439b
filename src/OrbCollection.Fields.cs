using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OrbCollection
{
    public OrbManager.OrbColor orbColor;
    public OrbManager.OrbSize orbSize;
}
