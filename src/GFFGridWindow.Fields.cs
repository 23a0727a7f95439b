/*
 * Holds category buttons and the selected-button color and index, and declares the grid methods
 * that subclasses must write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFGridWindow
{
    public RebornButton activeButton;
    public RebornButton[] buttons;
    public Color colorForSelectedButtons;
    public int lastButtonIndex;
}

partial class GFFGridWindow
{
    /// <summary>
    /// Every concrete subclass must supply LoadGrid, which gets an int category, and CleanGrid.
    /// </summary>
    public abstract void LoadGrid(int _category);
    
    public abstract void CleanGrid();
}
