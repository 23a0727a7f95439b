using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OfferEntryBooster
{
    public Text boostername;

    public Text quantity;

    public RebornButton removeButton;
}
