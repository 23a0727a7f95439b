using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferWindowContentRandomized
{
    public GameObject contentGems;

    public Text contentGemsValue;

    public Transform contentScrollParent;
}
