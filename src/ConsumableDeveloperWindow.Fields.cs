using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ConsumableDeveloperWindow
{
    public RebornButton close;
    public GameObject template;
}
