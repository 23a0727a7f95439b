/*
 * Holds the state of FighterQuantityCounter: a class icon and a quantity label, a default and a
 * disabled color, two float widths, a bool for showing the quantity as a multiplier, and a
 * restrictions reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class FighterQuantityCounter
{
    public Image classIcon;
    public Color defaultColor;
    public Color disabledColor;
    public bool quantityAsMultiplier;
    public Text quantityText;
    public FighterClassRestrictionsSV restrictionSV;
    public float widthWithNoQuantity;
    public float widthWithQuantity;
}
