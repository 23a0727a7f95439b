/*
 * Declares DivisionLogo's public fields: a string key, two Text labels and an Image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class DivisionLogo
{
    /// <summary>
    /// Like any string field, it is null until assigned.
    /// </summary>
    public string divisionNamekey;
    public Text divisionName;
    public Text divisionNumber;
    public Image divisonLogo;
}
