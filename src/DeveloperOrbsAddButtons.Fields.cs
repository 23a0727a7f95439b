/*
 * Holds a developer control for one orb color and size: an input for the amount to add and a
 * quantity text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DeveloperOrbsAddButtons
{
    public OrbManager.OrbColor color;
    public Text resourceQuantity;
    public OrbManager.OrbSize size;
    public InputField valueToAddInput;
}
