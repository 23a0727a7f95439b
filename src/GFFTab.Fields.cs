/*
 * Fields of the partial GFFTab class: a button and the on and off tab objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class GFFTab
{
    public RebornButton btn;
    public GameObject offTab;
    public GameObject onTab;
}
