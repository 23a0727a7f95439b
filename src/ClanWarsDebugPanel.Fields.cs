/*
 * Holds two text fields: an index and the points to add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ClanWarsDebugPanel
{
    public Text index;
    public Text pointsToAdd;
}
