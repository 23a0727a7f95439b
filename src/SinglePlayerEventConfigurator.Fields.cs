/*
 * Holds a default table object for the single player event configurator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventConfigurator
{
    public GameObject defaultTable;
}
