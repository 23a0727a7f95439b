using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferItemsCounter
{
    public Text chestInfo;

    public List<GameObject> garbage;

    public GuaranteeItemsInModule itemsGuaranteeTemplate;

    public Sprite multicolorItems;
}
