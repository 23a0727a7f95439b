/*
 * Declares MultiplayerResultsWindow references: fame labels and their parent, new and old result
 * separators, a scroll rect, a result template, a garbage list that starts empty, positive and
 * negative fame colors and a no-results object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerResultsWindow
{
    public Text currentFameLabel;
    public Text fameDifferenceLabel;
    public Transform newResultsSeparator;
    public Transform oldResultsSeparator;
    public ScrollRect scroll;
}

public partial class MultiplayerResultsWindow
{
    public GameObject fameParent;
    public List<MultiplayerResultInfo> garbage = new List<MultiplayerResultInfo>();
    public MultiplayerResultInfo multiplayerResultInfoTemplate;
    public Color negativeFameColor;
    public GameObject noResultsError;
    public Color positiveFameColor;
}
