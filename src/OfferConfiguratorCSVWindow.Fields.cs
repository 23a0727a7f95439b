/*
 * Holds the close button and the text label that shows a path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferConfiguratorCSVWindow
{
    public RebornButton closeButton;

    public Text path;
}
