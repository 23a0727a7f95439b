/*
 * Holds a two-state toggle's isOn flag and the objects shown for its off and on looks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class CombatToggle
{
    public bool isOn;
    public GameObject toggleOff;
    public GameObject toggleOn;
}
