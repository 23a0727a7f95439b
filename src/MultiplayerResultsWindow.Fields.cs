using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class MultiplayerResultsWindow
{
    public Text currentFameLabel;
    public Text fameDifferenceLabel;
    public Transform newResultsSeparator;
    public Transform oldResultsSeparator;
    public ScrollRect scroll;
}
