/*
 * Holds a selection window's default info, empty-slot info and close button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CustomizationSelectWindow
{
    public GameObject defaultInfo;
    public GFFEmptySlot emptyInfo;
    public Button closeButton;
}
