/*
 * One selectable row with its index, background and selected image. ClickedButton is a callback
 * that receives a row index.
 */
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class OffersConfiguratorSelectTemplate
{
    public delegate void ClickedButton(int _index);

    public Image bg;

    public RebornButton button;

    public int index;

    public Image selected;
}
