/*
 * Holds the yes and no buttons and declares ClickYes, a callback that receives a bool for the
 * answer given.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class OfferConfiguratorAskWindow
{
    public delegate void ClickYes(bool _yes);

    public RebornButton noButton;

    public RebornButton yesButton;
}
