/*
 * Declares a Dropdown, two RebornButtons, a Text label and an int index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class DropdownChangerValueWithArrows
{
    public Dropdown dropdown;
    /// <summary>
    /// Like any int field, it is 0 until assigned.
    /// </summary>
    public int index;
    public RebornButton nextResult;
    public RebornButton previosResult;
    public Text totalCount;
}
