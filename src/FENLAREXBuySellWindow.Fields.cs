/*
 * Holds a bool-and-int callback, message and title Text, and a resource button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFBuySellWindow
{
    public Action<bool, int> callback;

    public Text message;

    public GFFSingleResourceButton resourcesButton;

    public Text title;
}
