/*
 * Holds OrbManager's orb sound, its orbs definition, and per-key quantities both as plain ints and
 * as ScrambledInt values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class OrbManager
{
    public AudioClip orbSound;
    public OrbsDefinition orbsDefinition;
    public Dictionary<string, int> quantities;
    public Dictionary<string, ScrambledInt> scrambledData;
}
