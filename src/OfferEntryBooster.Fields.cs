/*
 * One booster line with its name label, quantity input and remove button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferEntryBooster
{
    public Text boostername;

    public InputField quantity;

    public RebornButton removeButton;
}
