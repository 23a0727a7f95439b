/*
 * Placeholder transform lists for chests and single player events, plus one chest object and one
 * event object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TestWindows
{
    public List<Transform> chestPlaceHolder = new List<Transform>();

    public List<Transform> singlePlayerPlaceHolders = new List<Transform>();

    public GameObject chest;

    public GameObject singlePlayerEvent;
}
