/*
 * Fields of the partial GFFTrainingWindow class: a default info object, an empty-slot info and a
 * class image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFTrainingWindow
{
    public GameObject defaultInfo;
    public GFFEmptySlot emptyInfo;
    public Image classImg;
}
