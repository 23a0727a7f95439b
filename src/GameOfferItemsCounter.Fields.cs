/*
 * Declares GameOfferItemsCounter's public fields: a chest info text, a garbage list that starts
 * empty, a GuaranteeItemsInModule template and a sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameOfferItemsCounter
{
    public Text chestInfo;

    public List<GameObject> garbage = new List<GameObject>();

    public GuaranteeItemsInModule itemsGuaranteeTemplate;

    public Sprite multicolorItems;
}
